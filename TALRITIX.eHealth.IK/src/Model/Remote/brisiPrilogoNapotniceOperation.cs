/*
 * Serializable, COM-hidden parameter made of three strings, idNapotnice, ihIdentifikacija and
 * razlogZaBrisanje, each null until assigned, with no validation.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za brisiPrilogoNapotnice parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class brisiPrilogoNapotniceOperation
    {
        public string idNapotnice;
        public string ihIdentifikacija;
        public string razlogZaBrisanje;
    } 
}
