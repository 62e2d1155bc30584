/*
 * Serializable, COM-hidden parameter of five public strings, rezerviranTermin, idNapotnice,
 * razveljavitelj, razlogSifra and razlogOpis, each null until assigned.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za razveljaviObiskNaNapotnici parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class razveljaviObiskNaNapotniciOperation
    {
        public string rezerviranTermin;
        public string idNapotnice;
        public string razveljavitelj;
        public string razlogSifra;
        public string razlogOpis;
    }
}
