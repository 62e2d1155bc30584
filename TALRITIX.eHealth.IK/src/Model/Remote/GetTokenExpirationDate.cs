using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za GetTokenExpirationDate metodo
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class GetTokenExpirationDate
    {
        /// <summary>
        /// The only input for this call is the application name.
        /// </summary>
        public string application;
    }
}
