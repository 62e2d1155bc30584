/*
 * Serializable parameter repeating every field of oddajPrilogoNapotniceOperation and adding
 * ihIdentifikacija and razlogZaSpremembo strings.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za popraviPrilogoNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class popraviPrilogoNapotniceOperation
    {
        public string idNapotnice;
        /// <summary>
        /// May be null; when set, the whole byte array travels with the object.
        /// </summary>
        public byte[] priloga;
        public DateTime datumNastanka;
        public string metadataClassCode;
        public string metadataTypeCode;
        public string naslov;
        public string ihIdentifikacija;
        public string razlogZaSpremembo;
    } 
}
