/*
 * Serializable parameter with rezerviranTermin plus the razlogSifra and razlogOpis strings also
 * found in razveljaviObiskNaNapotniciOperation.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za razveljaviTermin parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class razveljaviTerminOperation
    {
        public string rezerviranTermin;
        public string razlogSifra;
        public string razlogOpis;
    }
}
