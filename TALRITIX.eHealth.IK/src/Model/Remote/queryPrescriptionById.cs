using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za queryPrescriptionById parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class queryPrescriptionById
    {
        /// <summary>
        /// The query travels as one string.
        /// </summary>
        public string queryRequest;
    }
}
