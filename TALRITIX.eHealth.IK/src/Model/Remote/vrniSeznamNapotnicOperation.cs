/*
 * Serializable parameter with two string ids, two dates each paired with its own bool, and a
 * string array statusi.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniSeznamNapotnic parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class vrniSeznamNapotnicOperation
    {
        public string pacientZZZSId;
        public string zdravnikId;
        public DateTime datumOd;
        public bool datumOdIzbran;
        public DateTime datumDo;
        public bool datumDoIzbran;
        /// <summary>
        /// Array reference that may be null or empty.
        /// </summary>
        public string[] statusi;
    }
}
