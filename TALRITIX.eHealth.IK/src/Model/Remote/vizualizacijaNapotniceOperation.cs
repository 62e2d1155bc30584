using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vizualizacijaNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class vizualizacijaNapotniceOperation
    {
        /// <summary>
        /// The referral and the type of visualisation are both passed as strings.
        /// </summary>
        public string napotnica;
        public string tipVizualizacije;
    }
}
