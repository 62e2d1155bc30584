using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za prepareDispense parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class prepareDispenseOperation
    {
        /// <summary>
        /// The prepare-dispense request travels as a single string.
        /// </summary>
        public string prepareDispenseRequest;
    }
}
