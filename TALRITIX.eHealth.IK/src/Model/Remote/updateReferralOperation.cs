using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za updateReferral parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class updateReferralOperation
    {
        /// <summary>
        /// Carries the request and the document XML, with no referral XML.
        /// </summary>
        public String updateReferralOperationRequest;
        public string documentXML;
    }
}
