using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniRezerviranTermin parameter
    /// </summary>    
    [Serializable]
    [ComVisible(false)]
    public class vrniRezerviranTerminOperation
    {
        /// <summary>
        /// The only input is the appointment id.
        /// </summary>
        public string idTermina;
    }
}
