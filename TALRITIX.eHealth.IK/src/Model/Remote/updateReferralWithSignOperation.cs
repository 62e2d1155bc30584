/*
 * Serializable parameter with the same three strings as cancelReferralWithSignOperation: a
 * request, documentXML and referralXML, none parsed or checked here.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za updateReferralWithSign parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class updateReferralWithSignOperation
    {
        public string updateReferralWithSignOperationRequest;
        public string documentXML;
        public string referralXML;
    }
}
