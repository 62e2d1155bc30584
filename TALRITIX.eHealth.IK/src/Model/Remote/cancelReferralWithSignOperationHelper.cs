using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za cancelReferralWithSign parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class cancelReferralWithSignOperationHelper
    {
        /// <summary>
        /// Holds the result string alongside the referral XML for the signed cancel call.
        /// </summary>
        public string referralResult;
        public string referralXML;
    }
}
