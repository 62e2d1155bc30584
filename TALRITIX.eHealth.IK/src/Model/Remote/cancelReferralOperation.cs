using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za cancelReferral parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class cancelReferralOperation
    {
        /// <summary>
        /// Carries the cancel request for a referral as one string.
        /// </summary>
        public String cancelReferralOperationRequest;
    }
}
