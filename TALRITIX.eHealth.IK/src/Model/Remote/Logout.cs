using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za logout parameter
    /// </summary>   
    [Serializable]
    [ComVisible(false)]
    public class Logout
    {
        /// <summary>
        /// The only input for logout is the application name.
        /// </summary>
        public string application;
    }
}
