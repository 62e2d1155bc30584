using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TALRITIX.eHealth.IK;
using TALRITIX.eHealth.IK.DigSig;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.IKServer;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using Xunit;

namespace IK.Tests
{
    /// <summary>
    /// The jobs of Recepti, as a COM host calls them, against the stand-in. Signatures are made by Operations (as
    /// after the signature dialog's OK) and handed in.
    /// </summary>
    [Collection("StandIn")]
    public sealed class ReceptiTests
    {
        private static readonly Institucija Zd = new Institucija { IdBPI = "10001" };
        private readonly Recepti recepti = new Recepti();
        private readonly string pacient = Guid.NewGuid().ToString("N").Substring(0, 9);

        private readonly StandInFixture standIn;

        public ReceptiTests(StandInFixture standIn)
        {
            this.standIn = standIn;
            standIn.Configure();
            Ok(recepti.Login(Certifikat, S35VirCertifikata.WindowsStore, Zd));
        }

        /// <summary>
        /// The certificate's raw DER bytes are handed over as base64.
        /// </summary>
        private static string Certifikat => Convert.ToBase64String(StandInFixture.UserCertificate().RawData);

        /// <summary>
        /// A second, separately logged-in session signs documents, and its login status is checked
        /// here.
        /// </summary>
        private static Operations Podpisnik()
        {
            var operations = new Operations();
            Assert.Equal(S11StatusOperacije.OK, operations.Login(Certifikat, S35VirCertifikata.WindowsStore, Zd).Status);
            return operations;
        }

        /// <summary>Confirms the signature dialog that the call shows, as the user's OK.</summary>
        private static T Potrdi<T>(Func<T> klic)
        {
            // The timer is disposed as soon as the call returns, so later dialogs are not
            // confirmed.
            using (StandInFixture.OnDialog<SignatureForm>(f => f.DialogResult = DialogResult.OK))
            {
                return klic();
            }
        }

        /// <summary>
        /// Builds a package with two prescribed medicines. ponovitve sets the repetitions of the
        /// first one only; the last test passes -1 to get the register's warning for "L1".
        /// </summary>
        private PaketReceptov Paket(int ponovitve = 1) => new PaketReceptov
        {
            DatumDokumenta = DateTime.Now,
            Pacient = new Pacient { ZZZSId = pacient, EMSO = "0101990500006", Ime = "Janez", Priimek = "Novak" },
            Zdravnik = new Zdravnik { IdBPI = "21001", Ime = "IK", Priimek = "Testni Zdravnik" },
            Institucija = new Institucija { IdBPI = "10001", Naziv = "Zdravstveni dom" },
            PredpisanaZdravila = new[]
            {
                new PredpisanoZdravilo { LokalniId = "L1", TipPredpisa = S15TipPredpisa.LastniskoIme, SteviloPredpisanihPonovitev = ponovitve, Zdravilo = new Zdravilo { NacionalnaSifra = "058645", PoimenovanjeZdravila = "Aspirin 100 mg" } },
                new PredpisanoZdravilo { LokalniId = "L2", TipPredpisa = S15TipPredpisa.LastniskoIme, Zdravilo = new Zdravilo { NacionalnaSifra = "012345", PoimenovanjeZdravila = "Lekadol 500 mg" } }
            }
        };

        /// <summary>
        /// The response's message becomes the assertion's failure text.
        /// </summary>
        private static void Ok(Odgovor odgovor) => Assert.True(odgovor.Status == S11StatusOperacije.OK, odgovor.GetSporocilo());

        /// <summary>Prepares, signs and submits a package; returns it as the register prepared it.</summary>
        private PaketReceptov Oddaj(Operations podpisnik)
        {
            // The package is signed as the register prepared it, so both the signature and the
            // submission use pripravljen.PaketReceptov. It is also returned so that callers have
            // its ids.
            var pripravljen = recepti.PripraviPaketReceptov(Paket());
            Ok(pripravljen);
            var podpis = podpisnik.PodpisPaketaReceptov(recepti.ToHL7String(pripravljen.PaketReceptov));
            Ok(podpis);
            Ok(recepti.OddajPaketReceptov(pripravljen.PaketReceptov, podpis.Podpis));
            return pripravljen.PaketReceptov;
        }

        /// <summary>
        /// Dispenses the first prescribed medicine of the given package, referring to it by the
        /// package id and the prescription id.
        /// </summary>
        private IzdajaZdravila Izdaja(PaketReceptov paket) => new IzdajaZdravila
        {
            DatumDokumenta = DateTime.Now,
            Pacient = paket.Pacient,
            Farmacevt = new Farmacevt { IdBPI = "21001", Ime = "IK", Priimek = "Testni Zdravnik" },
            Institucija = Zd,
            IzdanaZdravila = new[] { new IzdanoZdravilo { IdPaketaReceptov = paket.Id, IdPredpisaZdravila = paket.PredpisanaZdravila[0].Id, Zdravilo = paket.PredpisanaZdravila[0].Zdravilo, TipPredpisa = S15TipPredpisa.LastniskoIme, NacinIzdajeZdravila = S12NacinIzdajeZdravila.VCeloti } }
        };

        [Fact]
        public void SignInShowsTheUserAndSignOutEndsTheSession()
        {
            // After the constructor's login, the status reports the certificate user's IdBPI.
            var status = recepti.VrniStatusPrijave();
            Assert.True(status.JePrijavljen);
            Assert.Equal("21001", status.IdBPI);
            Assert.Equal(StandInFixture.UserCertificate().RawData, recepti.GetClientCertificate());

            Ok(recepti.Logout());
            Assert.False(recepti.VrniStatusPrijave().JePrijavljen);
            // Once logged out, preparing a package fails with Napaka.
            Assert.Equal(S11StatusOperacije.Napaka, recepti.PripraviPaketReceptov(Paket()).Status);
        }

        [Fact]
        public void CancelledCertificateSelectionAnswersThatNoneIsChosen()
        {
            IzbiraCertifikataOdgovor odgovor;
            // Clicking the selection form's cancel button stands in for a user who chooses no
            // certificate.
            using (StandInFixture.OnDialog<MonoCard.CertificateSelectionForm>(f => f.CancelButton.PerformClick()))
            {
                odgovor = recepti.IzbiraCertifikata();
            }
            Assert.Equal(S11StatusOperacije.Napaka, odgovor.Status);
            Assert.Equal("Digitalno potrdilo ni izbrano.", odgovor.GetSporocilo());
        }

        [Fact]
        public void PackageIsPreparedShownSignedSubmittedReadAndVerified()
        {
            var paket = Oddaj(Podpisnik());
            Assert.Contains("Aspirin 100 mg", recepti.VizualizacijaPaketaReceptov(paket).Vizualizacija);

            // Read first without its signature, the package still gives it when asked for it.
            Ok(recepti.VrniPaketReceptov(paket.Id, false));
            var prebran = recepti.VrniPaketReceptov(paket.Id, true);
            Ok(prebran);
            Assert.Equal(paket.PredpisanaZdravila.Select(z => z.Id), prebran.PaketReceptov.PredpisanaZdravila.Select(z => z.Id));
            // The signature refers to the document as "uuid:" followed by the package id.
            Assert.Contains("uuid:" + paket.Id, prebran.Podpis);
            // This overload checks a given document against a given signature. The next call looks
            // the document up by id and type, and it shows the dialog.
            Ok(recepti.PreveriPodpisDokumenta(prebran.Dokument, prebran.Podpis, false));
            Ok(Potrdi(() => recepti.PreveriPodpisDokumenta(paket.Id, S01TipDokumenta.PaketReceptov, true)));
            // The second prescription, which was not touched, is still Predpisan.
            Assert.Equal(S07StatusRecepta.Predpisan, recepti.VrniRecept(paket.PredpisanaZdravila[1].Id).PredpisanoZdravilo.DelovniPodatki.Status);
        }

        [Fact]
        public void PackageIsCancelledAndAnotherRejected()
        {
            var podpisnik = Podpisnik();
            var paket = Oddaj(podpisnik);
            // A cancellation is a document of its own with a new id: it is signed in the dialog.
            Ok(Potrdi(() => recepti.RazveljaviPaketReceptov(paket, "napačen odmerek", null)));
            // Cancelling the package changes the status of its prescriptions to Razveljavljen.
            Assert.Equal(S07StatusRecepta.Razveljavljen, recepti.VrniRecept(paket.PredpisanaZdravila[0].Id).PredpisanoZdravilo.DelovniPodatki.Status);

            // The same signing session submits a second package before it is rejected.
            var zavrnjen = Oddaj(podpisnik);
            Ok(Potrdi(() => recepti.ZavrniPaketReceptov(zavrnjen, "ni na zalogi", null)));
        }

        [Fact]
        public void DispensingIsPreparedSignedSubmittedReadAndCancelled()
        {
            var podpisnik = Podpisnik();
            var paket = Oddaj(podpisnik);
            var pripravljena = recepti.PripraviIzdajoZdravila(Izdaja(paket));
            Ok(pripravljena);
            // The dispensing is signed over the HL7 text of the prepared dispensing, just as
            // packages are in Oddaj.
            var podpis = podpisnik.PodpisIzdajeZdravila(recepti.ToHL7String(pripravljena.IzdajaZdravila));
            Ok(recepti.OddajIzdajoZdravila(pripravljena.IzdajaZdravila, podpis.Podpis, true));

            var prebrana = recepti.VrniIzdajoZdravila(pripravljena.IzdajaZdravila.Id, false);
            Ok(prebrana);
            // After the dispensing, the first prescription reads as DelnoPorabljen.
            Assert.Equal(S07StatusRecepta.DelnoPorabljen, recepti.VrniRecept(paket.PredpisanaZdravila[0].Id).PredpisanoZdravilo.DelovniPodatki.Status);
            Assert.Equal(paket.PredpisanaZdravila[0].Id, recepti.VrniIzdanoZdravilo(prebrana.IzdajaZdravila.IzdanaZdravila[0].Id).IzdanoZdravilo.IdPredpisaZdravila);

            Ok(Potrdi(() => recepti.RazveljaviIzdajoZdravila(prebrana.IzdajaZdravila, "napaka", null)));
            // Cancelling the dispensing puts the prescription back to Predpisan.
            Assert.Equal(S07StatusRecepta.Predpisan, recepti.VrniRecept(paket.PredpisanaZdravila[0].Id).PredpisanoZdravilo.DelovniPodatki.Status);
        }

        [Fact]
        public void PrescriptionStatusChangesAndSearchesFindIt()
        {
            var paket = Oddaj(Podpisnik());
            var zdravilo = paket.PredpisanaZdravila[1].Id;
            // Only the second prescription changes status, with a Farmacevt given as the one who
            // changes it.
            Ok(Potrdi(() => recepti.SpremeniStatusRecepta(new[] { zdravilo }, null, new Farmacevt { IdBPI = "21001" }, paket.Pacient, S07StatusRecepta.VPripravi, null)));
            Assert.Equal(S07StatusRecepta.VPripravi, recepti.VrniRecept(zdravilo).PredpisanoZdravilo.DelovniPodatki.Status);

            var filter = new ReceptIskalniFilter { ZZZSIdPacienta = pacient };
            // Both search variants must return the package's two prescription ids in the same
            // order.
            Assert.Equal(paket.PredpisanaZdravila.Select(z => z.Id), recepti.IsciRecepte(filter).Rezultat.Select(r => r.IdPredpisaZdravila));
            Assert.Equal(paket.PredpisanaZdravila.Select(z => z.Id), recepti.IsciRecepte2(filter).Rezultat.Select(r => r.IdPredpisaZdravila));
        }

        [Fact]
        public void ConsultationMessageIsFoundAndSystemMessagesAreRead()
        {
            var paket = Oddaj(Podpisnik());
            var recept = paket.PredpisanaZdravila[0].Id;
            Ok(recepti.NovoSporocilo(recept, "Prosim za zamenjavo.", paket.Zdravnik));
            // By the prescription alone: a COM host gives the other filters as empty strings.
            var najdena = recepti.IsciSporocila(recept, "", "", "", DateTime.Today, DateTime.Today, false, 0);
            // Assert.Single fails unless the search finds exactly one message.
            Assert.Equal("Prosim za zamenjavo.", Assert.Single(najdena.Rezultat).Sporocilo);

            var poizvedovalec = new ZdravstveniDelavec { IdBPI = "21001" };
            Ok(recepti.IsciSistemskaSporocila(recept, poizvedovalec));
            Ok(recepti.PreberiSistemskaSporocila(recept, poizvedovalec));
        }

        [Fact]
        public void CodeListPingsAndRoleRequestUrl()
        {
            // A known code list comes back as XML, while the name "Zdravila" is answered with
            // Napaka.
            Assert.Contains("<MagistralniPripravek>", recepti.NaloziSifrant("MagistralniPripravki", DateTime.MinValue).Sifrant);
            Assert.Equal(S11StatusOperacije.Napaka, recepti.NaloziSifrant("Zdravila", DateTime.MinValue).Status);
            Assert.True(recepti.Ping());
            Assert.Equal("odmev", recepti.Echo("odmev"));
            Ok(recepti.PingEER());
            Ok(recepti.PingVS());
            // Outside a remote-desktop session there is no IKServer to ping.
            Assert.Equal(S11StatusOperacije.Napaka, recepti.PingIKServer().Status);
            // The role request URL carries the given IdBPI as its preBPI parameter.
            Assert.Contains("preBPI=21001", recepti.VrniUrlZaOddajoVloge("21001", "10001", null, null, null, true).Url);
        }

        [Fact]
        public void XmlTwinsTakeAndGiveXml()
        {
            // The XML variant takes the serialized package and returns a serialized response,
            // which is deserialized here.
            var pripravljen = SerializationHelper.Deserialize<PripraviPaketReceptovOdgovor>(recepti.PripraviPaketReceptovXML(SerializationHelper.Serialize(Paket())));
            Ok(pripravljen);
            Assert.Equal(2, pripravljen.PaketReceptov.PredpisanaZdravila.Length);
            // LogoutXML runs first, and the assertion then looks for "JePrijavljen" in its text
            // together with the serialized status.
            Assert.Contains("JePrijavljen", recepti.LogoutXML() + SerializationHelper.Serialize(recepti.VrniStatusPrijave()));
        }

        [Fact]
        public void RemoteDesktopSessionWorksThroughTheIKServerProgram()
        {
            // Returns a running IKServer process along with a configuration that names its own
            // exchange folder.
            using (var ikServer = StandInFixture.StartIKServer(out var konfiguracija))
            {
                try
                {
                    // An RDP-style SESSIONNAME makes the new Recepti act as if it were in a
                    // remote-desktop session, so its calls go through IKServer.
                    System.Environment.SetEnvironmentVariable("SESSIONNAME", "RDP-Tcp#0");
                    var oddaljeni = new Recepti();
                    Ok(oddaljeni.Konfiguriraj(konfiguracija));
                    Ok(oddaljeni.Login(Certifikat, S35VirCertifikata.WindowsStore, Zd));
                    Ok(oddaljeni.PingIKServer());
                    Assert.Equal("21001", oddaljeni.VrniStatusPrijave().IdBPI);
                    Ok(oddaljeni.PripraviPaketReceptov(Paket()));
                    Ok(oddaljeni.Logout());
                }
                finally
                {
                    System.Environment.SetEnvironmentVariable("SESSIONNAME", null);
                    ikServer.Kill();
                    standIn.Configure();
                }
            }
        }

        [Fact]
        public void ExpiredSessionSignsInAgainBeforeTheCall()
        {
            // Reflection reaches the private varnostnaShema field and moves its
            // tokenExpirationDate one minute into the past. This breaks if either field is
            // renamed.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var varnostnaShema = (TALRITIX.eHealth.IK.VarnostnaShema.VarnostnaShema)typeof(Recepti).GetField("varnostnaShema", flags).GetValue(recepti);
            typeof(TALRITIX.eHealth.IK.VarnostnaShema.VarnostnaShema).GetField("tokenExpirationDate", flags).SetValue(varnostnaShema, DateTime.Now.AddMinutes(-1));
            Assert.False(varnostnaShema.IsSamlTokenValid());

            // The next call has to sign in again on its own, and afterwards the token is valid
            // once more.
            Ok(recepti.PripraviPaketReceptov(Paket()));
            Assert.True(varnostnaShema.IsSamlTokenValid());
        }

        [Fact]
        public void InvalidPackageAnswersTheRegistersWarning()
        {
            var odgovor = recepti.PripraviPaketReceptov(Paket(ponovitve: -1));
            Assert.Equal(S11StatusOperacije.Napaka, odgovor.Status);
            // The warning's Id equals the LokalniId "L1" of the prescribed medicine with -1
            // repetitions.
            Assert.Contains(odgovor.SeznamSporocil, s => s.Id == "L1");
        }
    }
}
