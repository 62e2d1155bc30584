using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za metodo IsSestraAdministrator
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class IsSestraAdministrator
    {
        /// <summary>
        /// The only input for the IsSestraAdministrator call is the application name.
        /// </summary>
        public string application;
    }
}
