/*
 * Serializable parameter with three strings: a request plus documentXML and referralXML, typed as
 * plain strings, so any XML they carry is not parsed here.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za cancelReferralWithSign parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class cancelReferralWithSignOperation
    {
        public string cancelReferralWithSignOperationRequest;
        public string documentXML;
        public string referralXML;
    }
}
