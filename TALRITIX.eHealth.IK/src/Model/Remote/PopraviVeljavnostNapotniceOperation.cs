/*
 * Serializable parameter with two string identifiers and an int veljavnost.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za popraviVeljavnostNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class PopraviVeljavnostNapotniceOperation
    {
        public string napotnicaId;
        public string pacientZZZSId;
        /// <summary>
        /// Value type: defaults to 0 when unset and cannot be null.
        /// </summary>
        public int veljavnost;
    } 

}
