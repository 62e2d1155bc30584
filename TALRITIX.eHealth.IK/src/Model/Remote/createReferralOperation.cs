/*
 * Serializable parameter with the same three-string shape as cancelReferralWithSignOperation: a
 * request string, documentXML and referralXML.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za createReferral parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class createReferralOperation
    {
        public string createReferralOperationRequest;
        public string documentXML;
        public string referralXML;
    } 
}
