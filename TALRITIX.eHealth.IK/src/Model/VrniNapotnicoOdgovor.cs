/*
 * Inherits the status and message list from Odgovor, so Status and GetSporocilo work here as they
 * do on the other responses.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Napotnica, njen dokument, podpis, veljavnost in status.
    /// </summary>
    [Serializable]
    public class VrniNapotnicoOdgovor : Odgovor
    {
        public Napotnice.Dokumenti.Napotnica Napotnica { get; set; }
        public string Dokument { get; set; }
        public string Podpis { get; set; }
        public NullableDateTime DatumOd { get; set; }
        public NullableDateTime DatumDo { get; set; }
        public string VZS { get; set; }
        /// <summary>
        /// The referral's own status as an S26StatusNapotnice value, separate from Status, which is
        /// the outcome of the operation.
        /// </summary>
        public S26StatusNapotnice StatusNapotnice { get; set; }
    }
}
