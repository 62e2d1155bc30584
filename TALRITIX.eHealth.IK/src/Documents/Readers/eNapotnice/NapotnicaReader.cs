/*
 * Reads an eReferral back from its openEHR XML, following the layout NapotnicaCreator writes. The
 * constructor parses the whole text once. GetNapotnica then looks up each part under the root and
 * hands it to a helper that returns null when the part is absent. Every leaf value goes through
 * Besedilo, which reads the r:value/oe:value text, or through Koda, which takes the first
 * oe:code_string. Coded values are turned into enums with GetXmlValue.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Napotnice;
using TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti;

namespace TALRITIX.eHealth.IK.Documents.Readers.eNapotnice
{
    /// <summary>
    /// Prebere eNapotnico iz dokumenta openEHR (r:Referral_document), kot ga zapiše NapotnicaCreator in vrne COS.
    /// </summary>
    public class NapotnicaReader
    {
        /// <summary>
        /// Part and field elements are looked up in this namespace and their leaf values in OE, so
        /// both must match what the templates declare.
        /// </summary>
        private static readonly XNamespace R = "http://schemas.oceanehr.com/templates";
        private static readonly XNamespace OE = "http://schemas.openehr.org/v1";

        private readonly XElement dokument;

        public NapotnicaReader(string napotnica)
        {
            // XElement.Parse throws on invalid XML here, before any reading starts.
            dokument = XElement.Parse(napotnica);
        }

        public Napotnica GetNapotnica()
        {
            var kontekst = dokument.Element(R + "context");
            var podrobnosti = kontekst?.Element(R + "Specific_details");
            // The administrative data supplies both the medium and the referrer's referral type.
            var administrativni = podrobnosti?.Element(R + "Administrative_data");
            // RazlogRazveljavitve stays null when the document has no cancellation part.
            var razveljavitev = dokument.Element(R + "Reason_for_cancellation");
            // An absent or empty start time leaves DatumDokumenta at default, which
            // NapotnicaCreator replaces with the current time if the referral is written again.
            var zacetek = kontekst?.Element(R + "start_time")?.Element(OE + "value")?.Value;
            return new Napotnica
            {
                Id = Besedilo(podrobnosti, "referral_unique_identifier"),
                DatumDokumenta = string.IsNullOrEmpty(zacetek) ? default(DateTime) : DateTime.Parse(zacetek, CultureInfo.InvariantCulture),
                Status = Koda(podrobnosti, "referral_status").GetXmlValue<S26StatusNapotnice>(),
                Medij = Koda(administrativni, "medium").GetXmlValue<S27Medij>(),
                Pacient = Pacient(dokument.Element(R + "Personal_demographics")),
                Kontakt = Kontakt(dokument.Element(R + "Patient_contact")),
                Napotovalec = Napotovalec(dokument.Element(R + "Professional_demographics"), administrativni),
                SifraRazlogaNapotitve = Besedilo(dokument.Element(R + "Referral_summary"), "reason_for_referral"),
                Izvajalec = Izvajalec(),
                RazlogRazveljavitve = Besedilo(razveljavitev, "description"),
                RazlogRazveljavitveSifra = Koda(razveljavitev, "reason").GetXmlValue<S36RazlogRazveljavitveNapotnice>()
            };
        }

        private Pacient Pacient(XElement pacient)
        {
            if (pacient == null) return null;
            // A missing birth date leaves DatumRojstva at default; otherwise only the yyyy-MM-dd
            // form is accepted.
            var rojstvo = Besedilo(pacient, "birth_date");
            // ZZZSId comes from the separate Personal_insurance part of the whole document, not
            // from the demographics element, which is why this method is not static.
            return new Pacient
            {
                Ime = Besedilo(pacient, "given_name"),
                Ime2 = Besedilo(pacient, "second_given_name"),
                Priimek = Besedilo(pacient, "family_name"),
                Priimek2 = Besedilo(pacient, "second_family_name"),
                DatumRojstva = rojstvo == null ? default(DateTime) : DateTime.ParseExact(rojstvo, "yyyy-MM-dd", CultureInfo.InvariantCulture),
                Spol = Koda(pacient, "sex").GetXmlValue<S08Spol>(),
                EMSO = Besedilo(pacient, "personal_identifier"),
                ZZZSId = Besedilo(dokument.Element(R + "Personal_insurance"), "insurance_number")
            };
        }

        private static Pacient Kontakt(XElement kontakt)
        {
            if (kontakt == null) return null;
            // Posta is created whenever an address exists, even if the postal code and city are
            // both null.
            var naslov = kontakt.Element(R + "address");
            // Phone numbers are null when there is no Telecoms element, and each telecom's type is
            // the first code_string found anywhere inside it.
            return new Pacient
            {
                Ime = Besedilo(kontakt, "given_name"),
                Priimek = Besedilo(kontakt, "family_name"),
                Email = Besedilo(kontakt, "email"),
                Naslov = naslov == null ? null : new Naslov
                {
                    Ulica = Besedilo(naslov, "street"),
                    HisnaStevilka = Besedilo(naslov, "house_number"),
                    Posta = new Posta { Sifra = Besedilo(naslov, "postal_code"), Naziv = Besedilo(naslov, "city") },
                    SifraObcine = Besedilo(naslov, "municipality_code")
                },
                TelefonskeStevilke = kontakt.Element(R + "Telecoms")?.Elements(R + "telecom").Select(t => new TelefonskaStevilka
                {
                    Stevilka = t.Element(R + "value")?.Element(OE + "value")?.Value,
                    TipTelefona = t.Descendants(OE + "code_string").Select(k => k.Value).FirstOrDefault().GetXmlValue<S24TipTelefona>()
                }).ToArray()
            };
        }

        private static Izvajalec Napotovalec(XElement napotovalec, XElement administrativni)
        {
            if (napotovalec == null) return null;
            // The region is the only address data read for the referrer; an address holding it is
            // created only when the region differs from S34Regija.Null.
            var regija = Koda(napotovalec, "region").GetXmlValue<S34Regija>();
            // The referrer's referral type is read from the administrative data, where
            // NapotnicaCreator writes it, not from the referrer part.
            return new Izvajalec
            {
                Zdravnik = Zdravnik(napotovalec),
                Institucija = new Institucija
                {
                    IdBPI = Besedilo(napotovalec, "organisation_identifier"),
                    Naziv = Besedilo(napotovalec, "organisation_name"),
                    SifraDejavnosti1 = Besedilo(napotovalec, "activity_code"),
                    SifraDejavnosti2 = Besedilo(napotovalec, "second_activity_code"),
                    Naslov = regija == S34Regija.Null ? null : new Naslov { Regija = regija }
                },
                VrstaNapotitve = Koda(administrativni, "requestor_referral_type_id").GetXmlValue<S32VrstaNapotitve>()
            };
        }

        private Izvajalec Izvajalec()
        {
            var zdravnik = dokument.Element(R + "Realizator_demographics");
            var institucija = dokument.Element(R + "Realizator_institution");
            var organizacija = dokument.Element(R + "Realizator_organisation");
            // No realizator is returned when both the doctor part and the institution part are
            // missing; an organisation part on its own is then ignored.
            if (zdravnik == null && institucija == null) return null;
            // Activity codes, the public network flag and the admission referral type come from
            // the organisation part, and the flag is true only for the exact text "true".
            return new Izvajalec
            {
                Zdravnik = zdravnik == null ? null : Zdravnik(zdravnik),
                Institucija = institucija == null ? null : new Institucija
                {
                    IdBPI = Besedilo(institucija, "organisation_identifier"),
                    Naziv = Besedilo(institucija, "organisation_name"),
                    SifraDejavnosti1 = Besedilo(organizacija, "activity_code"),
                    SifraDejavnosti2 = Besedilo(organizacija, "second_activity_code")
                },
                JavnaMreza = Besedilo(organizacija, "public_network") == "true",
                VrstaNapotitve = Koda(organizacija, "admission_referral_type_id").GetXmlValue<S32VrstaNapotitve>()
            };
        }

        private static ZdravstveniDelavec Zdravnik(XElement element)
        {
            return new ZdravstveniDelavec
            {
                IdBPI = Besedilo(element, "professional_identifier"),
                Ime = Besedilo(element, "given_name"),
                Priimek = Besedilo(element, "family_name")
            };
        }

        /// <summary>
        /// Besedilo podatka r:…/r:value/oe:value; prazno ali manjkajoče da null.
        /// </summary>
        private static string Besedilo(XElement del, string podatek)
        {
            // Any missing step in the path gives null, and empty text is turned into null as well,
            // so callers only need to check for null.
            var vrednost = del?.Element(R + podatek)?.Element(R + "value")?.Element(OE + "value")?.Value;
            return string.IsNullOrEmpty(vrednost) ? null : vrednost;
        }

        /// <summary>
        /// Koda kodiranega podatka (oe:code_string).
        /// </summary>
        private static string Koda(XElement del, string podatek)
        {
            // All descendants of the field are searched, so the code may sit at any depth; the
            // result is null when the part, the field or a code is missing.
            return del?.Element(R + podatek)?.Descendants(OE + "code_string").Select(k => k.Value).FirstOrDefault();
        }
    }
}
