/*
 * Serializable, COM-hidden parameter mixing strings, two DateTime values and three bool flags, all
 * public fields with no logic.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za napotnicaPorabljena parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class napotnicaPorabljenaOperation
    {
        public string idNapotnice;
        public string zdravnikIzvajalecId;
        public DateTime datumIzvedbe;
        public string sifraStoritve;
        /// <summary>
        /// A DateTime cannot be null, so an unset date reads as DateTime.MinValue; the bools beside
        /// it default to false.
        /// </summary>
        public DateTime datumNaslKontrolnegaPregleda;
        public bool datumNaslKontrolnegaPregledaDolocen;
        public bool brezNaslKontrolnegaPregleda;
        public bool zacetekZdravljenja;
    }
}
