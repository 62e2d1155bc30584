using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za cancelDispenseWithSignature parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class cancelDispenseWithSignatureOperation
    {
        /// <summary>
        /// Carries the whole dispense-cancel request as one string, not as typed fields.
        /// </summary>
        public string cancelDispenseWithSignatureRequest;
    }
}
