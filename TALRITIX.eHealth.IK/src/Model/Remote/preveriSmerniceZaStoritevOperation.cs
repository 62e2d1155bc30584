using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za preveriSmerniceZaStoritev parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class preveriSmerniceZaStoritevOperation
    {
        /// <summary>
        /// The only input is the service code.
        /// </summary>
        public string sifraStoritve;
    }
}
