/*
 * Serializable, COM-hidden parameter with string identifiers, a date range, a datumIzbran flag and
 * an int tipKonzultacije.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za metodo IsciSporocila
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class IsciSporocila
    {
        public string idPredpisa;
        public string idPacienta;
        public string poizvedovalecBPI;
        public string poizvedovalecInstitucijaBPI;
        /// <summary>
        /// DateTime is a value type, so an unassigned date holds DateTime.MinValue, never null.
        /// </summary>
        public DateTime datumOd;
        public DateTime datumDo;
        public bool datumIzbran;
        public int tipKonzultacije;
    }
}
