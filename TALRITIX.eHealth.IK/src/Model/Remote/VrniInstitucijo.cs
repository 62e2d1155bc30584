using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za metodo VrniInstitucijo
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class VrniInstitucijo
    {
        /// <summary>
        /// The only input for this call is the application name.
        /// </summary>
        public string application;
    }
}
