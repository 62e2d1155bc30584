/*
 * Serializable parameter with string identifiers, a datumRezervacije DateTime and three bool
 * flags, all public fields without validation.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za rezervirajTermin parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class rezervirajTerminOperation
    {
        public string prostiTermin;
        public string pacient;
        public string idNapotnice;
        public string diagnoza;
        /// <summary>
        /// Plain bools default to false, so an unset flag cannot be told apart from an explicit
        /// false.
        /// </summary>
        public bool kontrolniPregled;
        public string zahtevaPacienta;
        public string medicinskoPogojeno;
        public DateTime datumRezervacije;
        public bool zeliDolocenegaZdravnika;
        public bool seznanjenOstaliTermini;
    }
}
