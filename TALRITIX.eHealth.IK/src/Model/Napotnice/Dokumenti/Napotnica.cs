/*
 * Referral document built on EHealthDocumentBase. Its constructor sets TipDokumenta to Napotnica,
 * so every new instance is typed before other fields are filled. The referral links a referrer and
 * a provider, both of type Izvajalec, with the patient and a contact person who is also a Pacient.
 */
using System;
using TALRITIX.eHealth.IK.Model.Dokumenti;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti
{
    /// <summary>
    /// eNapotnica: dokument, ki ga napotni zdravnik izda, popravi ali razveljavi.
    /// </summary>
    [Serializable]
    public class Napotnica : EHealthDocumentBase
    {
        public Napotnica()
        {
            TipDokumenta = S01TipDokumenta.Napotnica;
        }

        public Izvajalec Napotovalec { get; set; }
        public Pacient Pacient { get; set; }
        public Izvajalec Izvajalec { get; set; }
        public Pacient Kontakt { get; set; }
        public S27Medij Medij { get; set; }
        public string SifraRazlogaNapotitve { get; set; }
        public string RazlogRazveljavitve { get; set; }
        /// <summary>
        /// The cancellation reason is kept both as free text and as a coded enum.
        /// </summary>
        public S36RazlogRazveljavitveNapotnice RazlogRazveljavitveSifra { get; set; }
        public IHIdentifikacija IHEnolicnaIdentifikacija { get; set; }
        public S26StatusNapotnice Status { get; set; }
    }
}
