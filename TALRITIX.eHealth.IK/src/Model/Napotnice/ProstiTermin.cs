/*
 * Holds one appointment slot as plain serializable data with no behaviour of its own.
 * RezerviranTermin extends it with patient and identifier fields, and PriklicTerminaOdgovor and
 * VrniProsteBlokTermineOdgovor return arrays of it.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Prost (ali predrezerviran) termin za storitev pri izvajalcu.
    /// </summary>
    [Serializable]
    public class ProstiTermin
    {
        public Institucija Institucija { get; set; }
        public Pisarna Pisarna { get; set; }
        public DateTime Datum { get; set; }
        /// <summary>
        /// Kept as a separate bool beside Datum because DateTime cannot be null; nothing in this
        /// class links the two.
        /// </summary>
        public bool DatumDolocen { get; set; }
        public DateTime DatumBlokTermina { get; set; }
        public bool DatumBlokTerminaDolocen { get; set; }
        public string NazivStoritve { get; set; }
        public string SifraStoritve { get; set; }
        public S22StopnjaNujnosti Nujnost { get; set; }
        public string Opombe { get; set; }
        public string Opis { get; set; }
        public string Regija { get; set; }
        public S23StatusTermina Status { get; set; }
        public string HOSId { get; set; }
    }
}
