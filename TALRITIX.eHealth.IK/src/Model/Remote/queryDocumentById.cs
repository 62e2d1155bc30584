using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za queryDocumentById parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class queryDocumentById
    {
        /// <summary>
        /// The query travels as one string.
        /// </summary>
        public string queryRequest;
    }
}
