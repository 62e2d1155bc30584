using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za isAuthorized parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class IsAuthorized
    {
        /// <summary>
        /// The permission to check is passed as a plain string.
        /// </summary>
        public string permission;
    }
}
