using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za rejectPrescriptionWithSignature parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class rejectPrescriptionWithSignatureOperation
    {
        /// <summary>
        /// The signed reject request travels as a single string.
        /// </summary>
        public string rejectPrescriptionWithSignatureRequest;
    }
}
