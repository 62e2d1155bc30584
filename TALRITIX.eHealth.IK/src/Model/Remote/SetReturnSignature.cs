using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za SetReturnSignature metodo
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class SetReturnSignature
    {
        /// <summary>
        /// A single flag that says whether the signature is returned.
        /// </summary>
        public bool vrniPodpis;
    }
}
