using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za customQuery parameter
    /// </summary>   
    [Serializable]
    [ComVisible(false)]
    public class customQuery
    {
        /// <summary>
        /// The query is one string; customQueryExtended inherits this field.
        /// </summary>
        public string queryRequest;
    }
}
