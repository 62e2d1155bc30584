using System;
using System.Linq;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Odgovor operacije: status in seznam sporočil.
    /// </summary>
    [Serializable]
    public class Odgovor : IOdgovor
    {
        private Sporocilo[] seznamSporocil = new Sporocilo[0];

        public S11StatusOperacije Status { get; set; }

        public Sporocilo[] SeznamSporocil
        {
            get { return seznamSporocil; }
            set { seznamSporocil = value ?? new Sporocilo[0]; }
        }

        /// <summary>
        /// Opisi vseh sporočil, ločeni s presledkom.
        /// </summary>
        public string GetSporocilo()
        {
            return string.Join(" ", SeznamSporocil.Select(s => s.Opis));
        }

        /// <summary>
        /// Šifra prvega sporočila, ki jo ima.
        /// </summary>
        public string GetSporociloCode()
        {
            return SeznamSporocil.Select(s => s.Sifra).FirstOrDefault(s => !string.IsNullOrEmpty(s));
        }
    }
}
