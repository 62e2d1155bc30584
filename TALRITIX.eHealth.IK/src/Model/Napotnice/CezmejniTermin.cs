/*
 * Serializable cross-border appointment slot with an id, a date, service codes, country and status
 * enums, and descriptive workplace and location texts.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Termin, ponujen pacientom iz tujine.
    /// </summary>
    [Serializable]
    public class CezmejniTermin
    {
        public string IdTermina { get; set; }
        public DateTime Datum { get; set; }
        /// <summary>
        /// This is an array, so one slot can cover several services.
        /// </summary>
        public string[] SifreStoritev { get; set; }
        public S41CezmejniTerminDrzava Drzava { get; set; }
        public string DelovisceNaziv { get; set; }
        public string DelovisceOpis { get; set; }
        public S40CezmejniTerminStatus Status { get; set; }
        public string Opombe { get; set; }
        public string LokacijaOpis { get; set; }
    }
}
