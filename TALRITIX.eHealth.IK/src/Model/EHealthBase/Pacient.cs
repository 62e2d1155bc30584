/*
 * Serializable patient record holding identifiers, names, address, insurance data, risk groups and
 * phone lookups. GetPhoneNumber and GetMobilePhoneNumber both go through GetNumber, which scans
 * TelefonskeStevilke for the first usable entry of the requested type. Only the landline lookup
 * falls back to the single Telefon property.
 */
using System;
using System.Linq;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    [Serializable]
    public class Pacient
    {
        public string ZZZSId { get; set; }
        public string EMSO { get; set; }
        public string DrugiId { get; set; }
        public string Ime { get; set; }
        public string Ime2 { get; set; }
        public string Priimek { get; set; }
        public string Priimek2 { get; set; }
        public DateTime DatumRojstva { get; set; }
        public bool Novorojencek { get; set; }
        public S08Spol Spol { get; set; }
        public Naslov Naslov { get; set; }
        public string SifraDrzave { get; set; }
        public string Telefon { get; set; }
        public TelefonskaStevilka[] TelefonskeStevilke { get; set; }
        public string Email { get; set; }
        public string PodlagaZavarovanja { get; set; }
        public string PZZSifraPolice { get; set; }
        public string PZZSifraZavarovalnice { get; set; }
        public string PZZSifraZavarovanja { get; set; }
        public string RegistrskaStevilkaNosilcaZavarovanja { get; set; }
        public S10RizicnaSkupina[] RizicneSkupine { get; set; }
        public string PisarnaTelefon { get; set; }
        public string PisarnaOpombe { get; set; }
        public string LokacijaOpis { get; set; }

        /// <summary>
        /// Prva stacionarna številka iz TelefonskeStevilke, sicer Telefon.
        /// </summary>
        public string GetPhoneNumber()
        {
            // If there is no usable landline entry, Telefon is returned even when it is null or
            // empty.
            return GetNumber(S24TipTelefona.Telefon) ?? Telefon;
        }

        /// <summary>
        /// Prva mobilna številka iz TelefonskeStevilke ali null.
        /// </summary>
        public string GetMobilePhoneNumber()
        {
            return GetNumber(S24TipTelefona.MobilniTelefon);
        }

        private string GetNumber(S24TipTelefona tip)
        {
            // A null array yields null, and null entries or entries with an empty Stevilka are
            // skipped, so {MobilniTelefon "", MobilniTelefon "041"} returns "041".
            return TelefonskeStevilke?.Where(t => t != null && t.TipTelefona == tip && !string.IsNullOrEmpty(t.Stevilka)).Select(t => t.Stevilka).FirstOrDefault();
        }
    }
}
