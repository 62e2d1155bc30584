using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za generično vračanje objekta v metodah.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class Reply
    {
        /// <summary>
        /// Typed as object, so callers must cast the value to the expected type.
        /// </summary>
        public object Object;
    }
}
