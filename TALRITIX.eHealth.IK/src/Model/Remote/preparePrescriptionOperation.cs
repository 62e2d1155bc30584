using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za preparePrescription parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class preparePrescriptionOperation
    {
        /// <summary>
        /// The prepare-prescription request travels as a single string.
        /// </summary>
        public string preparePrescriptionRequest;
    }
}
