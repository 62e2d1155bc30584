#pragma warning disable CS0618 // the codes-only analysis is obsolete but still a job of the library
using System;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using TALRITIX.eHealth.IK;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Interakcije;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using Xunit;

namespace IK.Tests
{
    /// <summary>
    /// Tests in the StandIn collection share one StandInFixture and do not run in parallel, which
    /// matters because IKConfig.Konfiguracija is static state that several tests change.
    /// </summary>
    [Collection("StandIn")]
    public class InterakcijeTests
    {
        private readonly StandInFixture standIn;

        public InterakcijeTests(StandInFixture standIn)
        {
            this.standIn = standIn;
            // xUnit makes a new instance for every test, so Configure runs before each one.
            standIn.Configure();
        }

        /// <summary>
        /// Builds drugs that carry a national code and nothing else.
        /// </summary>
        private static Zdravilo[] Sifre(params string[] sifre) => sifre.Select(s => new Zdravilo { NacionalnaSifra = s }).ToArray();

        /// <summary>
        /// Reduces an analysis to sorted DokumentId:StopnjaTveganja strings, so comparisons ignore
        /// the order in which pairs come back; a pair LX-1003 with risk C gives LX-1003:C.
        /// </summary>
        private static string[] Pari(AnalizaInterakcij analiza) => analiza.Interakcije.Select(i => i.DokumentId + ":" + i.StopnjaTveganja).OrderBy(p => p).ToArray();

        /// <summary>
        /// A female patient who turns fourteen today, pregnant and breastfeeding;
        /// DatumRojstvaSpecified marks the birth date as given.
        /// </summary>
        private static KontraindikacijeFilter Pacientka() => new KontraindikacijeFilter
        {
            Spol = S08Spol.Zenski, Nosecnost = true, Dojenje = true,
            DatumRojstva = DateTime.Today.AddYears(-14), DatumRojstvaSpecified = true
        };

        [Fact]
        public void ConfigurationReachesAnExistingClient()
        {
            // The preset is applied through one instance and ik-config.xml, read from the test
            // output folder, through another; the checks then read the static IKConfig and use the
            // second instance.
            Assert.Equal(S11StatusOperacije.OK, new Interakcije().KonfigurirajOkolje("Test").Status);
            var ik = new Interakcije();

            Assert.Equal(S11StatusOperacije.OK, ik.Konfiguriraj(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ik-config.xml"))).Status);

            var k = IKConfig.Konfiguracija.KonfiguracijaInterakcije;
            // The URL must lead to the fixture's server, and all three client ids must be filled
            // before the monograph call below.
            Assert.StartsWith(standIn.Server.BaseUrl, k.Url);
            Assert.False(string.IsNullOrEmpty(k.InterakcijeClientId) || string.IsNullOrEmpty(k.KontraindikacijeClientId) || string.IsNullOrEmpty(k.WADAClientId));
            Assert.NotNull(ik.PridobiDokumentZaId("LX-1001").HtmlDokument);
        }

        [Fact]
        public void AnalysisByCodesGivesPairsMonographsAndUnknownDrugs()
        {
            // Of the four codes only the last is unknown. The call is OK, the analysis itself is
            // partial with interactions, three pairs come back, and 123456 is listed as unknown.
            var odgovor = new Interakcije().AnalizaInterakcijZdravil((int)StopnjaMonografije.PolnaMonografija, new[] { "000011", "000022", "000033", "123456" });

            Assert.Equal(S11StatusOperacije.OK, odgovor.Status);
            var a = odgovor.AnalizaInterakcij;
            Assert.Equal(Status.DelnaAnalizaZInterakcijami, a.Status);
            Assert.Equal(new[] { "LX-1001:D", "LX-1002:D", "LX-1003:C" }, Pari(a));
            Assert.Equal("123456", Assert.Single(a.NeznanaZdravila).NacionalnaSifra);
            // With PolnaMonografija, the monograph for LX-1002 carries strength, reliability,
            // onset and recommendations; with OsnovnaMonografija, as in the next test, Priporocila
            // is null.
            var m = a.Monografije.Single(x => x.DokumentId == "LX-1002");
            Assert.Equal(JakostInterakcije.Velika, m.JakostInterakcije);
            Assert.Equal(OcenaZanesljivosti.ZeloDobra, m.OcenaZanesljivosti);
            Assert.Equal(NastopInterakcije.ZZamikom, m.NastopInterakcije);
            Assert.NotNull(m.Priporocila);
        }

        [Fact]
        public void OnlyPairsWithANewDrugAreKeptAlsoWhenItIsGivenByIngredients()
        {
            // The new drug has no national code, only a dosage form and one ingredient.
            var nov = new Zdravilo
            {
                FarmacevtskaOblikaKoda = 7, FarmacevtskaOblikaNaziv = "tableta",
                Ucinkovine = new[] { new Ucinkovina { Sifra = "103", Naziv = "naproksen" } }
            };

            // The pair LX-1001, which 000011 and 000022 form on their own, is dropped; only the
            // pairs that include the new drug remain.
            var odgovor = new Interakcije().AnalizaInterakcijZdravilInUcinkovin2((int)StopnjaMonografije.OsnovnaMonografija, Sifre("000011", "000022"), new[] { nov });

            Assert.Equal(S11StatusOperacije.OK, odgovor.Status);
            Assert.Equal(new[] { "LX-1002:D", "LX-1003:C" }, Pari(odgovor.AnalizaInterakcij));
            Assert.Null(odgovor.AnalizaInterakcij.Monografije.Single(m => m.DokumentId == "LX-1002").Priporocila);
        }

        [Fact]
        public void FilteredAnalysisKeepsMajorPairsWithoutMonographs()
        {
            // With these arguments, the C pair LX-1003 of the unfiltered three is dropped, and
            // BrezMonografije leaves the monograph list empty.
            var odgovor = new Interakcije().AnalizaInterakcijZdravilInUcinkovinFiltered(0, (int)StopnjaMonografije.BrezMonografije, 3, 0, 0, 0, Sifre("000011", "000022", "000033"));

            Assert.Equal(new[] { "LX-1001:D", "LX-1002:D" }, Pari(odgovor.AnalizaInterakcij));
            Assert.Empty(odgovor.AnalizaInterakcij.Monografije);
        }

        [Fact]
        public void InteractionReportHasASummaryAndAMonographPagePerPairAndTheHighestRisk()
        {
            // The page count is one summary page plus one monograph page for each of two pairs,
            // and OcenaTveganja is the highest risk found, X.
            var odgovor = new Interakcije().InterpretacijaInterakcijZdravilInUcinkovin(Sifre("000011", "000022", "000077", "000088"));

            Assert.Equal(S11StatusOperacije.OK, odgovor.Status);
            Assert.Equal((int)StopnjaTveganja.X, odgovor.OcenaTveganja);
            Assert.Equal(1 + 2, new PdfReader(odgovor.PdfDokument).NumberOfPages);
        }

        [Fact]
        public void MonographIsFetchedByDocumentId()
        {
            var ik = new Interakcije();
            Assert.Contains("Tramadol / zaviralci", ik.PridobiDokumentZaId("LX-1005").HtmlDokument);
            // An unknown id is not an error: the status stays OK and HtmlDokument is null.
            var neznan = ik.PridobiDokumentZaId("LX-0000");
            Assert.Equal(S11StatusOperacije.OK, neznan.Status);
            Assert.Null(neznan.HtmlDokument);
        }

        [Fact]
        public void ContraindicationsFollowThePatientAndTheLevels()
        {
            var filter = Pacientka();
            filter.NosecnostStopnja = StopnjaKontraindikacije.Odsvetovano;

            var odgovor = new Interakcije().AnalizaKontraindikacijZdravil(Sifre("000011", "000022", "000099", "000055"), filter);

            Assert.Equal(S11StatusOperacije.OK, odgovor.Status);
            var k = odgovor.Kontraindikacije.KontraindikacijeZdravilo;
            // Drug 000055 finds nothing and is left out, while the rest keep input order. So k[0]
            // is 000011 with only an age entry, k[1] is 000022 with one pregnancy entry and its
            // placental-transfer data, and k[2] is 000099 with one sex entry.
            Assert.Equal(new[] { "000011", "000022", "000099" }, k.Select(z => z.Zdravilo));
            var aspirin = k[0];
            Assert.Empty(aspirin.Nosecnost);
            Assert.Equal(StopnjaKontraindikacije.Kontraindikacija, Assert.Single(aspirin.Starost).Stopnja);
            var varfarin = Assert.Single(k[1].Nosecnost);
            Assert.Equal(StopnjaKontraindikacije.Kontraindikacija, varfarin.Stopnja);
            Assert.Equal("Yes", varfarin.Monografija.placentaltransfers.selected);
            Assert.Empty(k[1].Starost);
            Assert.Single(k[2].Spol);
        }

        [Fact]
        public void ContraindicationReportHasAPagePerDrug()
        {
            var odgovor = new Interakcije().InterpretacijaKontraindikacijZdravil(Sifre("000011", "000022"), Pacientka());

            Assert.Equal(S11StatusOperacije.OK, odgovor.Status);
            // One summary page plus one page for each of the two drugs.
            Assert.Equal(1 + 2, new PdfReader(odgovor.PdfDokument).NumberOfPages);
        }

        [Fact]
        public void WadaAnalysisAndReport()
        {
            var ik = new Interakcije();
            var a = ik.AnalizaWADA(new[] { "000055", "000066", "000044", "999999" }).AnalizaWADA;

            // Known drugs keep input order and 999999 goes to NeznanaZdravila; 000055 falls in
            // section S3 and 000044 has no section.
            Assert.Equal(new[] { "000055", "000066", "000044" }, a.Zdravila.Select(z => z.KodaCBZ));
            Assert.Equal("S3", a.Zdravila[0].Sekcija.Koda);
            Assert.Null(a.Zdravila[2].Sekcija);
            Assert.NotNull(a.Zdravila[1].Monografija.Besedilo);
            Assert.Equal(new[] { "999999" }, a.NeznanaZdravila);

            var porocilo = ik.InterpretacijaWADA(new[] { "000055", "999999" });
            Assert.Equal(S11StatusOperacije.OK, porocilo.Status);
            // One known drug gives a one-page report, and the unknown code does not stop it.
            Assert.Equal(1, new PdfReader(porocilo.PdfDokument).NumberOfPages);
        }

        [Fact]
        public void XmlTwinTakesSerialisedDrugsAndGivesTheSerialisedResponse()
        {
            // Each drug goes in as a serialised string, one per array, and the answer comes back
            // serialised; deserialising it shows the single pair that 000011 and 000022 form.
            var xml = new Interakcije().AnalizaInterakcijZdravilInUcinkovin2XML((int)StopnjaMonografije.BrezMonografije,
                Sifre("000011").Select(SerializationHelper.Serialize).ToArray(), Sifre("000022").Select(SerializationHelper.Serialize).ToArray());

            var odgovor = SerializationHelper.Deserialize<AnalizaInterakcijOdgovor>(xml);
            Assert.Equal(new[] { "LX-1001:D" }, Pari(odgovor.AnalizaInterakcij));
        }

        [Fact]
        public void NothingFoundIsAWarning()
        {
            var ik = new Interakcije();
            // Drugs with nothing to report give a warning with one message, not OK.
            var interakcije = ik.AnalizaInterakcijZdravil(0, new[] { "000044", "000055" });
            Assert.Equal(S11StatusOperacije.Opozorilo, interakcije.Status);
            Assert.Equal("NiInterakcij", Assert.Single(interakcije.SeznamSporocil).Sifra);

            var kontraindikacije = ik.AnalizaKontraindikacijZdravil(Sifre("000055"), Pacientka());
            Assert.Equal(S11StatusOperacije.Opozorilo, kontraindikacije.Status);
            Assert.Equal("Ni kontraindikacij.", Assert.Single(kontraindikacije.SeznamSporocil).Opis);
        }

        [Fact]
        public void AMissingOrWrongClientIdIsAnError()
        {
            var ik = new Interakcije();
            // Konfiguriraj accepts the wrong WADA client id; only the later service call fails,
            // with its own message.
            Assert.Equal(S11StatusOperacije.OK, ik.Konfiguriraj("<Konfiguracija><KonfiguracijaInterakcije><WADAClientId>napacen</WADAClientId></KonfiguracijaInterakcije></Konfiguracija>").Status);
            var napacen = ik.AnalizaWADA(new[] { "000055" });
            Assert.Equal(S11StatusOperacije.Napaka, napacen.Status);
            Assert.Equal("Neveljavna identifikacija odjemalca.", Assert.Single(napacen.SeznamSporocil).Opis);

            // The presets leave the client ids empty.
            Assert.Equal(S11StatusOperacije.OK, ik.KonfigurirajOkolje("Test").Status);
            var manjka = ik.AnalizaWADA(new[] { "000055" });
            Assert.Equal(S11StatusOperacije.Napaka, manjka.Status);
            // A missing id gives a different message from a wrong one.
            Assert.Contains("Identifikacija odjemalca ni bila podana", Assert.Single(manjka.SeznamSporocil).Opis);
        }

        [Fact]
        public void PregnancyOrBreastfeedingCannotBeAskedForAMalePatient()
        {
            // Asking about pregnancy with Spol Moski is refused with Napaka and a single message.
            var odgovor = new Interakcije().AnalizaKontraindikacijZdravil(Sifre("000022"), new KontraindikacijeFilter { Spol = S08Spol.Moski, Nosecnost = true });

            Assert.Equal(S11StatusOperacije.Napaka, odgovor.Status);
            Assert.Equal("Poizvedovanje po kontraindikacijah nosečnosti ni mogoče za moškega pacienta.", Assert.Single(odgovor.SeznamSporocil).Opis);
        }

        [Fact]
        public void DrugsTheServiceDoesNotKnow()
        {
            var ik = new Interakcije();
            var wada = ik.AnalizaWADA(new[] { "999999" });
            Assert.Equal(S11StatusOperacije.Napaka, wada.Status);
            // A WADA analysis of nothing but unknown drugs is an error whose description lists
            // their codes.
            Assert.Equal("Zdravila brez podatkov: 999999.", Assert.Single(wada.SeznamSporocil).Opis);

            var interakcije = ik.AnalizaInterakcijZdravil(0, new[] { "000011", "999999" });
            // One known and one unknown drug in an interaction analysis gives only a warning.
            Assert.Equal(S11StatusOperacije.Opozorilo, interakcije.Status);
        }
    }
}
