using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniNapotnicoPdf parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class VrniNapotnicoPdfOperation
    {
        /// <summary>
        /// Identifies the referral together with the patient's ZZZS id.
        /// </summary>
        public string napotnicaId;
        public string pacientZZZSId;
    }
}
