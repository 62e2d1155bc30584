/*
 * Builds an eReferral as openEHR XML text by filling string templates from the library resources.
 * GetXml assembles three parts (the creation date, the referral details and the body) and places
 * them in the outer template chosen by DocumentFactoryNapotnice.CreatorVersion. Each private
 * helper returns a fragment, or an empty string when its source data is missing. Format escapes
 * every value it inserts, while fragments that already contain markup are joined with plain
 * string.Format so they are not escaped a second time.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Napotnice;
using TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti;
using Templates = TALRITIX.eHealth.IK.Properties.Resources;

namespace TALRITIX.eHealth.IK.Documents.Creators.eNapotnice
{
    /// <summary>
    /// Zapiše eNapotnico kot dokument openEHR (r:Referral_document) iz predlog …Template v virih knjižnice:
    /// kontekst (datum, identifikator, status, administrativni podatki), pacient, zavarovanje, kontakt, napotni
    /// zdravnik, razlog napotitve, izvajalec in pri razveljavitvi njen razlog.
    /// </summary>
    public class NapotnicaCreator
    {
        public string GetXml(Napotnica napotnica, bool stornacija)
        {
            // An unset document date is replaced by the current local time, so the output always
            // has a creation date.
            var datum = napotnica.DatumDokumenta != default(DateTime) ? napotnica.DatumDokumenta : DateTime.Now;
            // A missing referrer becomes an empty one, so the referrer and administrative parts
            // are always written, with empty values.
            var napotovalec = napotnica.Napotovalec ?? new Izvajalec();
            // The Id and status fragments are left out when Id is empty or the status is Neznan;
            // administrative data is always present. Plain string.Format is used because the
            // fragment from Vrsta is already markup, so Medij is escaped on its own.
            var podrobnosti = (string.IsNullOrEmpty(napotnica.Id) ? "" : Format(Templates.ReferralUniqueIdentifierTemplate, napotnica.Id))
                + (napotnica.Status == S26StatusNapotnice.Neznan ? "" : Format(Templates.ReferralStatusTemplate, napotnica.Status.GetDescription(), Koda(napotnica.Status)))
                + string.Format(Templates.AdministrativeDataTemplate, Escape(napotnica.Medij.ToString()), Koda(napotnica.Medij),
                    Vrsta(Templates.RequestorReferralTypeIdTemplate, napotovalec.VrstaNapotitve));
            // The fragments appear in the document in this order, and the cancellation reason is
            // added only when stornacija is true.
            var vsebina = Pacient(napotnica.Pacient) + Kontakt(napotnica.Kontakt) + Napotovalec(napotovalec)
                + Format(Templates.ReferralSummaryTemplate, napotnica.SifraRazlogaNapotitve) + Izvajalec(napotnica.Izvajalec)
                + (stornacija ? Format(Templates.ReasonForCancellationTemplate, napotnica.RazlogRazveljavitveSifra.GetDescription(),
                    Koda(napotnica.RazlogRazveljavitveSifra), napotnica.RazlogRazveljavitve) : "");
            // Versions above 1 use the V2 outer template. The creation time is written without a
            // time zone, so 2:07:09 pm becomes T14:07:09.
            return string.Format(DocumentFactoryNapotnice.CreatorVersion > 1 ? Templates.ReferralV2Template : Templates.ReferralTemplate,
                Format(Templates.CreationDateTemplate, datum.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)), podrobnosti, vsebina);
        }

        private static string Pacient(Pacient pacient)
        {
            if (pacient == null) return "";
            // Demographics and the insurance number are written as two separate fragments, and the
            // reader takes ZZZSId from the insurance one.
            return Format(Templates.PersonalDemographicsTemplate, pacient.Ime, pacient.Ime2, pacient.Priimek, pacient.Priimek2,
                    pacient.DatumRojstva.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), pacient.Spol.GetDescription(), Koda(pacient.Spol), pacient.EMSO)
                + Format(Templates.PersonalInsuranceTemplate, pacient.ZZZSId);
        }

        private static string Kontakt(Pacient kontakt)
        {
            if (kontakt == null) return "";
            // A missing address leaves this fragment empty, and a missing post office yields an
            // empty postal code and city.
            var naslov = kontakt.Naslov == null ? "" : Format(Templates.PatientContactAddressTemplate, kontakt.Naslov.Ulica, kontakt.Naslov.HisnaStevilka,
                kontakt.Naslov.Posta?.Sifra, kontakt.Naslov.Posta?.Naziv, kontakt.Naslov.SifraObcine);
            // Null phone entries are skipped, but a non-null empty list still writes an empty
            // Telecoms container.
            var telefoni = kontakt.TelefonskeStevilke == null ? "" : string.Format(Templates.TelecomsTemplate, string.Concat(kontakt.TelefonskeStevilke
                .Where(t => t != null).Select(t => Format(Templates.TelecomExtensionTemplate, t.Stevilka, Koda(t.TipTelefona)))));
            return string.Format(Templates.PatientContactTemplate, Escape(kontakt.Ime), Escape(kontakt.Priimek), Escape(kontakt.Email), naslov, telefoni);
        }

        private static string Napotovalec(Izvajalec napotovalec)
        {
            var zdravnik = napotovalec.Zdravnik ?? new ZdravstveniDelavec();
            var institucija = napotovalec.Institucija ?? new Institucija();
            // The region comes from the institution's address and falls back to S34Regija.Null
            // when there is none.
            var regija = institucija.Naslov == null ? S34Regija.Null : institucija.Naslov.Regija;
            return Format(Templates.ProfessionalDemographicsTemplate, zdravnik.IdBPI, zdravnik.Ime, zdravnik.Priimek, institucija.IdBPI, institucija.Naziv,
                institucija.SifraDejavnosti1, institucija.SifraDejavnosti2, regija.GetDescription(), Koda(regija));
        }

        private static string Izvajalec(Izvajalec izvajalec)
        {
            if (izvajalec == null) return "";
            var zdravnik = izvajalec.Zdravnik;
            var institucija = izvajalec.Institucija;
            // Without an institution neither the institution nor the organisation fragment is
            // written, so JavnaMreza and the admission referral type are then missing from the
            // document.
            return (zdravnik == null ? "" : Format(Templates.RealizatorDemographicsTemplate, zdravnik.IdBPI, zdravnik.Ime, zdravnik.Priimek))
                + (institucija == null ? "" : Format(Templates.RealizatorInstitutionTemplate, institucija.IdBPI, institucija.Naziv)
                    + string.Format(Templates.RealizatorOrganisationTemplate, Escape(institucija.SifraDejavnosti1), Escape(institucija.SifraDejavnosti2),
                        izvajalec.JavnaMreza ? "true" : "false", Vrsta(Templates.AdmissionReferralTypeIdTemplate, izvajalec.VrstaNapotitve)));
        }

        private static string Vrsta(string predloga, S32VrstaNapotitve vrsta)
        {
            // NiDoloceno writes nothing, so the reader finds no code for that referral type.
            return vrsta == S32VrstaNapotitve.NiDoloceno ? "" : Format(predloga, vrsta.GetDescription(), Koda(vrsta));
        }

        /// <summary>
        /// Koda člena (vrednost XmlValue); člen brez nje (npr. NiDoloceno) nima kode.
        /// </summary>
        private static string Koda(System.Enum vrednost)
        {
            // When GetXmlValue gives the same text as ToString, the member is treated as having no
            // code and an empty string is written.
            var koda = vrednost.GetXmlValue();
            return koda == vrednost.ToString() ? "" : koda;
        }

        /// <summary>
        /// Predloga z vrednostmi, ki so zapisane kot besedilo XML.
        /// </summary>
        private static string Format(string predloga, params string[] vrednosti)
        {
            // Every value is XML-escaped, so "A & B" becomes "A &amp; B", and a value cannot carry
            // markup into the template.
            return string.Format(predloga, vrednosti.Select(Escape).ToArray<object>());
        }

        private static string Escape(string vrednost)
        {
            // Null becomes an empty string, so a missing value appears as empty text instead of
            // failing.
            return vrednost == null ? "" : SecurityElement.Escape(vrednost);
        }
    }
}
