/*
 * Serializable parameter sharing several string and bool fields with rezervirajTerminOperation,
 * plus rezerviranTermin and a nullable flag.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za ustvariObiskNaNapotnici parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class ustvariObiskNaNapotniciOperation
    {
        public string rezerviranTermin;
        public string idNapotnice;
        public string diagnoza;
        public bool kontrolniPregled;
        public string zahtevaPacienta;
        public string medicinskoPogojeno;
        public bool zeliDolocenegaZdravnika;
        public bool seznanjenOstaliTermini;
        /// <summary>
        /// Nullable, so null means unset and stays distinct from false, unlike the plain bool
        /// fields above.
        /// </summary>
        public bool? terminPoPotekuZakonskihRokov;
    }
}
