/*
 * Calls the library's validators directly on hand-built model objects and checks the SplosnaIzjema
 * each throws, mostly by its exact Message. No server or form is involved. Paket and Izdaja build
 * a minimal document that passes. The package and dispensing tests validate it untouched first,
 * then break one field per call, so a failure points to that field. Code is compared instead of
 * Message where a check reports only a code.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.Validation;
using Xunit;

namespace IK.Tests
{
    public class ValidatorTests
    {
        /// <summary>
        /// ZD has the same IdBPI as the institution inside Paket and Izdaja, which is what makes
        /// those documents pass. Any other IdBPI triggers the other-organisation errors.
        /// </summary>
        private static readonly Institucija ZD = new Institucija { IdBPI = "85000" };

        private static PaketReceptov Paket()
        {
            // The single item passes with only a LastniskoIme type and a national code.
            return new PaketReceptov
            {
                Id = "p1",
                Pacient = new Pacient { ZZZSId = "444466666" },
                Zdravnik = new Zdravnik { IdBPI = "80000" },
                Institucija = new Institucija { IdBPI = "85000" },
                PredpisanaZdravila = new[] { new PredpisanoZdravilo { TipPredpisa = S15TipPredpisa.LastniskoIme, Zdravilo = new Zdravilo { NacionalnaSifra = "046035" } } }
            };
        }

        private static IzdajaZdravila Izdaja(IzdanoZdravilo izdano)
        {
            // Pacient is left empty, and the untouched dispensing still passes the first check of
            // DispensingNeedsPharmacistOwnInstitutionAndPrescriptionData.
            return new IzdajaZdravila
            {
                Id = "i1",
                Pacient = new Pacient(),
                Farmacevt = new Farmacevt { IdBPI = "80001" },
                Institucija = new Institucija { IdBPI = "85000" },
                IzdanaZdravila = new[] { izdano }
            };
        }

        private static string Napaka(Action validacija)
        {
            // Assert.Throws requires exactly SplosnaIzjema, not a derived type. Any other
            // exception, or none, fails the test.
            return Assert.Throws<SplosnaIzjema>(validacija).Message;
        }

        [Fact]
        public void PackageNeedsPatientDoctorOwnInstitutionAndItems()
        {
            // The arguments after ZD are the signed-in user's IdBPI and two flags. With both flags
            // false, the untouched package passes.
            PaketReceptovValidator.Validate(Paket(), ZD, "80000", false, false);

            var brezPacienta = Paket();
            brezPacienta.Pacient = null;
            Assert.Equal("Dokument je nepopoln. Manjkajo podatki o pacientu.", Napaka(() => PaketReceptovValidator.Validate(brezPacienta, ZD, "80000", false, false)));
            // Only the institution differs (85001 against 85000), which gives the
            // other-organisation message.
            Assert.Equal("Predpisovanje receptov druge organizacije ni dovoljeno.", Napaka(() => PaketReceptovValidator.Validate(Paket(), new Institucija { IdBPI = "85001" }, "80000", false, false)));
            // User 80002 against the package's doctor 80000. Only the prefix is compared, and it
            // names 80000.
            Assert.StartsWith("Predpisovanje receptov s strani drugega uporabnika (80000)", Napaka(() => PaketReceptovValidator.Validate(Paket(), ZD, "80002", false, false)));

            var prazen = Paket();
            prazen.PredpisanaZdravila = new PredpisanoZdravilo[0];
            // An empty item array is checked by its Code, not its text.
            Assert.Equal("NoPrescriptionItems", Assert.Throws<SplosnaIzjema>(() => PaketReceptovValidator.Validate(prazen, ZD, "80000", false, false)).Code);

            // A rejection needs no doctor; a cancellation needs the Id of each item.
            var zavrnitev = Paket();
            zavrnitev.Zdravnik = null;
            zavrnitev.PredpisanaZdravila[0].Id = "r1";
            // With both flags true, a null doctor passes because item r1 has an Id.
            PaketReceptovValidator.Validate(zavrnitev, ZD, "80000", true, true);
            // Only the first flag is set here, and the fresh package's item has no Id, so that
            // alone fails it.
            Assert.Equal("Identifikacija predpisanega zdravila za razveljavitev ni podana.", Napaka(() => PaketReceptovValidator.Validate(Paket(), ZD, "80000", true, false)));
        }

        [Fact]
        public void EachPrescriptionTypeRejectsAMissingOrForbiddenField()
        {
            // Each case gets a fresh item holding only a type and a medicine, so the cases below
            // differ in just those two.
            Func<S15TipPredpisa, Zdravilo, string> napaka = (tip, zdravilo) => Napaka(() => PredpisanaZdravilaValidator.Validate(new PredpisanoZdravilo { TipPredpisa = tip, Zdravilo = zdravilo }, false));
            var ucinkovina = new Ucinkovina { Naziv = "paracetamol", Jakost = new Jakost { Stevec = 500, EMStevca = "mg" } };

            // A Null type fails even though the medicine has a national code.
            Assert.Equal("Predpisano zdravilo nima določenega tipa predpisa.", napaka(S15TipPredpisa.Null, new Zdravilo { NacionalnaSifra = "046035" }));
            Assert.Equal("Predpisano zdravilo po lastniškem imenu ne vsebuje šifre zdravila.", napaka(S15TipPredpisa.LastniskoIme, new Zdravilo()));
            // A MagistralniPripravek with only Naziv counts as not filled in. The passing case
            // below fills Receptura instead.
            Assert.Equal("Predpisano zdravilo nima izpolnjenih podatkov o magistralnem pripravku.", napaka(S15TipPredpisa.MagistralniPripravek, new Zdravilo { MagistralniPripravek = new MagistralniPripravek { Naziv = "mazilo" } }));
            // Ingredients alone are not enough for INN: the pharmaceutical form fields are
            // missing.
            Assert.Equal("Za predpis ali izdajo po nelastniškem imenu je obvezen vnos farmacevtske oblike.", napaka(S15TipPredpisa.INN, new Zdravilo { Ucinkovine = new[] { ucinkovina } }));
            // Complete INN data plus a NacionalnaSifra fails, because the code is forbidden for
            // this type.
            Assert.Equal("Za zdravilo, predpisano po nelastniškem imenu učinkovine, šifra zdravila ni dovoljen podatek.",
                napaka(S15TipPredpisa.INN, new Zdravilo { FarmacevtskaOblikaKoda = 123, FarmacevtskaOblikaNaziv = "tableta", NacionalnaSifra = "046035", Ucinkovine = new[] { ucinkovina } }));
            Assert.Equal("Predpisano zdravilo je magistralni pripravek iz CBZ, šifra magistralnega pripravka ni dovoljen podatek.",
                napaka(S15TipPredpisa.MagistralniPripravekCBZ, new Zdravilo { NacionalnaSifra = "046035", MagistralniPripravek = new MagistralniPripravek { Sifra = "MAG123" } }));
            // TipFrekvence.NaDan without a frequency fails even though the medicine is valid for
            // its type.
            Assert.Equal("Za tip frekvence 'x na dan' je potrebno navesti frekvenco jemanja.",
                Napaka(() => PredpisanaZdravilaValidator.Validate(new PredpisanoZdravilo { TipPredpisa = S15TipPredpisa.LastniskoIme, TipFrekvence = TipFrekvence.NaDan, Zdravilo = new Zdravilo { NacionalnaSifra = "1" } }, false)));

            // A complete medicine of each type passes.
            PredpisanaZdravilaValidator.Validate(new PredpisanoZdravilo { TipPredpisa = S15TipPredpisa.INN, Zdravilo = new Zdravilo { FarmacevtskaOblikaKoda = 123, FarmacevtskaOblikaNaziv = "tableta", Ucinkovine = new[] { ucinkovina } } }, false);
            PredpisanaZdravilaValidator.Validate(new PredpisanoZdravilo { TipPredpisa = S15TipPredpisa.MagistralniPripravek, Zdravilo = new Zdravilo { MagistralniPripravek = new MagistralniPripravek { Receptura = "R1" } } }, false);
        }

        [Fact]
        public void DispensingNeedsPharmacistOwnInstitutionAndPrescriptionData()
        {
            var izdano = new IzdanoZdravilo { TipPredpisa = S15TipPredpisa.LastniskoIme, Zdravilo = new Zdravilo { NacionalnaSifra = "046035" } };
            IzdajaZdravilaValidator.Validate(Izdaja(izdano), ZD, "80001", false);

            var brezFarmacevta = Izdaja(izdano);
            brezFarmacevta.Farmacevt = null;
            Assert.Equal("Dokument je nepopoln. Manjkajo podatki o farmacevtu.", Napaka(() => IzdajaZdravilaValidator.Validate(brezFarmacevta, ZD, "80001", false)));
            // The message names the document's institution, 85000, not the signed-in 85001.
            Assert.Equal("Izdaja zdravil za drugo organizacijo (85000) ni dovoljena.", Napaka(() => IzdajaZdravilaValidator.Validate(Izdaja(izdano), new Institucija { IdBPI = "85001" }, "80001", false)));

            // The item's own TipPredpisa does not count. OstaliPodatkiPredpisa must state its type
            // when there is no electronic prescription.
            var brezPredpisa = new IzdanoZdravilo { IzdajaBrezElektronskegaPredpisa = true, TipPredpisa = S15TipPredpisa.LastniskoIme, Zdravilo = izdano.Zdravilo, OstaliPodatkiPredpisa = new PodatkiPredpisa { Zdravilo = izdano.Zdravilo } };
            Assert.Equal("V izdaji brez elektronskega predpisa ni naveden tip predpisanega zdravila.", Napaka(() => IzdajaZdravilaValidator.Validate(Izdaja(brezPredpisa), ZD, null, false)));
            brezPredpisa.OstaliPodatkiPredpisa.TipPredpisa = S15TipPredpisa.LastniskoIme;
            // Setting that one type, with the user IdBPI still null, is enough to pass.
            IzdajaZdravilaValidator.Validate(Izdaja(brezPredpisa), ZD, null, false);

            // A medicine prescribed by active ingredient can only be put into preparation.
            var zdraviloInn = new Zdravilo { FarmacevtskaOblikaKoda = 1, FarmacevtskaOblikaNaziv = "tableta", Ucinkovine = new[] { new Ucinkovina { Naziv = "paracetamol", Jakost = new Jakost() } } };
            Assert.Equal("Izdaja po nelastniškem imenu ni mogoča.", Napaka(() => IzdanaZdravilaValidator.Validate(new IzdanoZdravilo { TipPredpisa = S15TipPredpisa.INN, Zdravilo = zdraviloInn }, false)));
            // The IzdanoZdravilo(true) constructor is the only difference from the failing call
            // above.
            IzdanaZdravilaValidator.Validate(new IzdanoZdravilo(true) { TipPredpisa = S15TipPredpisa.INN, Zdravilo = zdraviloInn }, false);
        }

        [Fact]
        public void MessagesComeFromTheSignedInUserAndSearchNeedsACriterion()
        {
            // A Zdravnik whose IdBPI equals the signed-in id passes.
            MessagingValidator.ValidateAll(new Zdravnik { IdBPI = "80000" }, "80000");
            Assert.Equal("Samo trenutno prijavljeni uporabnik (80000) lahko vnaša sporočila.", Napaka(() => MessagingValidator.ValidateAll(new Farmacevt { IdBPI = "80001" }, "80000")));
            // An empty Zdravnik with a null id fails. Only the text before the parenthesis is
            // compared.
            Assert.StartsWith("Identifikacija zdravstvenega delavca, ki oddaja sporočilo, ni podana (", Napaka(() => MessagingValidator.Validate(new Zdravnik(), null)));
            // Four null or empty parameters, one of them an empty string, count as no criterion.
            Assert.Equal("Za iskanje sporočil je potrebno podati vsaj enega od parametrov, ki so na voljo.", Napaka(() => MessagingValidator.Validate(null, "", null, null)));
        }
    }
}
