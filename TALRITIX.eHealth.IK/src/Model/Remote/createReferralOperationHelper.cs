using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za createReferral parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class createReferralOperationHelper
    {
        /// <summary>
        /// Holds the result string alongside the referral XML for the create call.
        /// </summary>
        public string referralResult;
        public string referralXML;
    } 
}
