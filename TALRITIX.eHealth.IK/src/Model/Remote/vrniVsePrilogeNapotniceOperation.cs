using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniVsePrilogeNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class vrniVsePrilogeNapotniceOperation
    {
        /// <summary>
        /// The only input is the referral id.
        /// </summary>
        public string idNapotnice;
    }
}
