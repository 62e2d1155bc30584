using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za metodo IsFarmacevt
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class IsFarmacevt
    {
        /// <summary>
        /// The only input for the IsFarmacevt call is the application name.
        /// </summary>
        public string application;
    }
}
