using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za prescribeWithSignature parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class prescribeWithSignatureOperation
    {
        /// <summary>
        /// The signed prescription request travels as a single string.
        /// </summary>
        public string prescribeWithSignatureRequest;
    }
}
