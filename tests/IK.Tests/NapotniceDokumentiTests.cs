/*
 * Builds a referral with every field filled and checks the round trip through
 * DocumentFactoryNapotnice: the creator writes it as an openEHR document and the reader turns it
 * back into a referral. Equality is judged on the two objects' serialised XML, so any field lost
 * or altered on the way fails. The same round trip is run for the cancellation form after a
 * cancellation code and reason are added.
 */
using System;
using TALRITIX.eHealth.IK.Documents;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Napotnice;
using TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti;
using Xunit;

namespace IK.Tests
{
    public class NapotniceDokumentiTests
    {
        /// <summary>A referral with every datum its openEHR document holds, in text that needs escaping.</summary>
        internal static Napotnica Napotnica(string id = "0000001234")
        {
            // Id defaults to a fixed number; NapotniceTests passes null so the service assigns
            // one, and it also reuses Pacient and Izvajalec from here. Several texts hold XML
            // special characters, quotes or non-ASCII letters, so the writer must escape them and
            // the reader must restore them.
            return new Napotnica
            {
                Id = id,
                DatumDokumenta = new DateTime(2024, 2, 29, 13, 14, 15),
                Status = S26StatusNapotnice.Izdana,
                Medij = S27Medij.PapirnaInElektronskaNapotnica,
                Pacient = new Pacient { Ime = "Ana", Ime2 = "Marija", Priimek = "Novak <&>", Priimek2 = "Kranjc", DatumRojstva = new DateTime(1980, 5, 17), Spol = S08Spol.Zenski, EMSO = "1705980505123", ZZZSId = "123456789" },
                Kontakt = new Pacient
                {
                    Ime = "Janez", Priimek = "Novak", Email = "janez@primer.example",
                    Naslov = new Naslov { Ulica = "Cesta \"č\"", HisnaStevilka = "12a", Posta = new Posta { Sifra = "1000", Naziv = "Ljubljana" }, SifraObcine = "061" },
                    TelefonskeStevilke = new[] { new TelefonskaStevilka { Stevilka = "01 123 45 67", TipTelefona = S24TipTelefona.Telefon }, new TelefonskaStevilka { Stevilka = "041 123 456", TipTelefona = S24TipTelefona.MobilniTelefon } }
                },
                Napotovalec = new Izvajalec
                {
                    Zdravnik = new ZdravstveniDelavec { IdBPI = "12345", Ime = "Miha", Priimek = "Zdravnik" },
                    Institucija = new Institucija { IdBPI = "55555", Naziv = "ZD Primer & co", SifraDejavnosti1 = "302 001", SifraDejavnosti2 = "302", Naslov = new Naslov { Regija = S34Regija.Osrednjeslovenska } },
                    VrstaNapotitve = S32VrstaNapotitve.AmbulantnaObravnava
                },
                Izvajalec = new Izvajalec
                {
                    Zdravnik = new ZdravstveniDelavec { IdBPI = "67890", Ime = "Eva", Priimek = "Specialist" },
                    Institucija = new Institucija { IdBPI = "10001", Naziv = "Splošna bolnišnica", SifraDejavnosti1 = "204 101", SifraDejavnosti2 = "204" },
                    JavnaMreza = true,
                    VrstaNapotitve = S32VrstaNapotitve.NarociloSpecialista
                },
                SifraRazlogaNapotitve = "I20.9"
            };
        }

        [Fact]
        public void ReferralIsWrittenAsOpenEhrAndReadBackWhole()
        {
            var napotnica = Napotnica();
            // With false and no cancellation reason set, the document carries no
            // Reason_for_cancellation.
            var dokument = DocumentFactoryNapotnice.CreateCreator().GetXml(napotnica, false);

            // The two referrals are compared as serialised XML, so any field lost or changed in
            // writing or reading fails the test.
            Assert.Equal(SerializationHelper.Serialize(napotnica), SerializationHelper.Serialize(DocumentFactoryNapotnice.CreateReader(dokument).GetNapotnica()));
            Assert.DoesNotContain("Reason_for_cancellation", dokument);

            // The cancellation code and a reason with angle brackets go on the same object, and
            // GetXml with true then writes a form that must also read back whole.
            napotnica.RazlogRazveljavitveSifra = S36RazlogRazveljavitveNapotnice.NaLastnoZeljo;
            napotnica.RazlogRazveljavitve = "Pacient <ne> želi";
            var razveljavitev = DocumentFactoryNapotnice.CreateCreator().GetXml(napotnica, true);
            Assert.Equal(SerializationHelper.Serialize(napotnica), SerializationHelper.Serialize(DocumentFactoryNapotnice.CreateReader(razveljavitev).GetNapotnica()));
        }
    }
}
