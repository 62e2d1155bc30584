using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniNapotnico parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class vrniNapotnicoOperation
    {
        /// <summary>
        /// vrniPodpis chooses whether the signature is returned with the referral.
        /// </summary>
        public string napotnicaId;
        public bool vrniPodpis;
    }
}
