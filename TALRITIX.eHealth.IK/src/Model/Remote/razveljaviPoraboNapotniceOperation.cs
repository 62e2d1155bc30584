using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za razveljaviPoraboNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class razveljaviPoraboNapotniceOperation
    {
        /// <summary>
        /// Names the referral and the person undoing its use.
        /// </summary>
        public string idNapotnice;
        public string razveljavitelj;
    } 
}
