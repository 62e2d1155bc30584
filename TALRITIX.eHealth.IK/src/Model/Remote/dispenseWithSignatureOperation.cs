using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za dispenseWithSignature parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class dispenseWithSignatureOperation
    {
        /// <summary>
        /// The signed dispense request travels as a single string.
        /// </summary>
        public string dispenseWithSignatureRequest;
    }
}
