using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za updateReferralWithSign parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class updateReferralWithSignOperationHelper
    {
        /// <summary>
        /// Holds the result string alongside the referral XML for the signed update call.
        /// </summary>
        public string referralResult;
        public string referralXML;
    }
}
