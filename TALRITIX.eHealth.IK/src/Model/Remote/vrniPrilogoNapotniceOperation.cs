using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniPrilogoNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class vrniPrilogoNapotniceOperation
    {
        /// <summary>
        /// Identifies one attachment of the given referral.
        /// </summary>
        public string ihIdentifikacija;
        public string idNapotnice;
    }
}
