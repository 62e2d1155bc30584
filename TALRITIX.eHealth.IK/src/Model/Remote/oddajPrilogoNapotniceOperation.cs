/*
 * Serializable parameter with idNapotnice, a byte array priloga, a datumNastanka DateTime and
 * three further strings.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za oddajPrilogoNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class oddajPrilogoNapotniceOperation
    {
        public string idNapotnice;
        /// <summary>
        /// Array reference: may be null, and when set its bytes are serialized with the object.
        /// </summary>
        public byte[] priloga;
        public DateTime datumNastanka;
        public string metadataClassCode;
        public string metadataTypeCode;
        public string naslov;
    } 
}
