using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za cancelPrescriptionWithSignature parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class cancelPrescriptionWithSignatureOperation
    {
        /// <summary>
        /// Carries the whole cancel request as one string, not as typed fields.
        /// </summary>
        public string cancelPrescriptionWithSignatureRequest;
    }
}
