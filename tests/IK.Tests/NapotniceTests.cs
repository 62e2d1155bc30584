/*
 * Drives the Napotnice client through its jobs against the COS and VS services StandInFixture
 * answers. It covers sign-in, configuration, appointments, version gates, a referral from issue to
 * cancellation, visit and usage records, attachments, signature checks, a remote-desktop session
 * through IKServer, and pings. The constructor configures the fixture and logs in at institution
 * 10001 before each test. Ok and Failed assert an answer's status, giving the message or code as
 * evidence. Calls that sign or show a document open a SignatureForm, so they are wrapped in
 * SignForms, whose timer presses the sign button and counts forms until it is disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using TALRITIX.eHealth.IK;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Napotnice;
using TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti;
using Xunit;
using Forms = System.Windows.Forms;

namespace IK.Tests
{
    /// <summary>The jobs of Napotnice, through new Napotnice() against the stand-in's COS and VS.</summary>
    [Collection("StandIn")]
    public class NapotniceTests
    {
        private readonly StandInFixture standIn;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh client that the
        /// constructor signs in.
        /// </summary>
        private readonly Napotnice napotnice = new Napotnice();

        public NapotniceTests(StandInFixture standIn)
        {
            this.standIn = standIn;
            standIn.Configure();
            // The certificate travels as base64 of its raw bytes; if login is not OK, Ok fails the
            // constructor and with it the test.
            Ok(napotnice.Login(Convert.ToBase64String(StandInFixture.UserCertificate().RawData), S35VirCertifikata.WindowsStore, new Institucija { IdBPI = "10001" }));
        }

        private static T Ok<T>(T odgovor) where T : Odgovor
        {
            // The answer's message text becomes the failure message, so a failing call shows the
            // service's reason. The answer is returned so a property can be read straight off the
            // call.
            Assert.True(odgovor.Status == S11StatusOperacije.OK, odgovor.GetSporocilo());
            return odgovor;
        }

        private static void Failed(Odgovor odgovor, string sifra)
        {
            Assert.Equal(S11StatusOperacije.Napaka, odgovor.Status);
            // Checks the answer's error code rather than its text.
            Assert.Equal(sifra, odgovor.GetSporociloCode());
        }

        /// <summary>
        /// Returns a new patient object on every read, taken from the shared referral data, so
        /// changes made in one test cannot leak into another.
        /// </summary>
        private static Pacient Pacient => NapotniceDokumentiTests.Napotnica().Pacient;

        /// <summary>Presses "Podpiši" on each signature form as soon as it is shown, and counts the forms.</summary>
        private static Forms.Timer SignForms()
        {
            // The variable is declared first so the callback can reach the timer it is then
            // assigned; Tag starts null and holds the number of forms handled.
            Forms.Timer timer = null;
            timer = StandInFixture.OnDialog<TALRITIX.eHealth.IK.DigSig.SignatureForm>(form =>
            {
                // (int)(null ?? 0) + 1 gives 1 on the first form and 2 on the second; the button
                // is found by name anywhere in the form's control tree.
                timer.Tag = (int)(timer.Tag ?? 0) + 1;
                ((Forms.Button)form.Controls.Find("buttonSign", true)[0]).PerformClick();
            });
            return timer;
        }

        /// <summary>Issues the test referral, signed through the signature form.</summary>
        private OddajaDokumentaOdgovor Oddaj(Napotnica napotnica)
        {
            // Disposing the timer at the end of the using block stops it, so it answers no later
            // form.
            using (var timer = SignForms())
            {
                var odgovor = Ok(napotnice.OddajNapotnico(napotnica, null, null, null, null, null));
                // Exactly one signature form must show while a referral is issued.
                Assert.Equal(1, timer.Tag);
                return odgovor;
            }
        }

        private static void Version(int version)
        {
            // Writes straight into the static configuration, so every test that lowers it must put
            // 2 back in finally, or the tests after it run against version 1.
            IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion = version;
        }

        [Fact]
        public void SignInStatusAndSignOut()
        {
            // The status gives BPI id 21001 for the logged-in user, plus the same base64
            // certificate the constructor passed.
            var status = Ok(napotnice.VrniStatusPrijave());
            Assert.True(status.JePrijavljen);
            Assert.Equal("21001", status.IdBPI);
            Assert.Equal(Convert.ToBase64String(StandInFixture.UserCertificate().RawData), status.B64EncodedClientCert);
            Assert.Contains("preBPI=21001", Ok(napotnice.VrniUrlZaOddajoVloge("21001", "10001", null, null, null)).Url);

            Ok(napotnice.Logout());

            Assert.False(napotnice.VrniStatusPrijave().JePrijavljen);
        }

        [Fact]
        public void ConfigurationPointsTheClientAtTheService()
        {
            // With UrlNapotnice pointing elsewhere, the guideline check must fail. finally
            // reapplies the fixture's configuration even when the assertion fails, and the same
            // check then finds SM-KARD-1.
            Ok(napotnice.Konfiguriraj("<Konfiguracija><KonfiguracijaNapotnice><UrlNapotnice>https://localhost:1/COSWebServicePublic.asmx</UrlNapotnice></KonfiguracijaNapotnice></Konfiguracija>"));
            try
            {
                Assert.Equal(S11StatusOperacije.Napaka, napotnice.PreveriSmerniceZaStoritev("1001P").Status);
            }
            finally
            {
                standIn.Configure();
            }
            Assert.Equal("SM-KARD-1", Ok(napotnice.PreveriSmerniceZaStoritev("1001P")).SmernicaId);
        }

        [Fact]
        public void AppointmentIsFoundBookedMovedAndCancelled()
        {
            // Both institutions offering service 1002P in the region are listed, 10001 before
            // 10002.
            var bloki = Ok(napotnice.VrniProsteBlokTermine(S34Regija.Osrednjeslovenska, "1002P", S22StopnjaNujnosti.Redno)).ProstiTermini;
            Assert.Equal(new[] { "10001", "10002" }, bloki.Select(t => t.Institucija.IdBPI));

            // The first free slot is booked with the V2 call and read back by its IdTermina.
            var prosti = Ok(napotnice.PriklicTermina("10001", "1002P", null, S22StopnjaNujnosti.Redno, DateTime.Today, Pacient, "K80", null, null)).ProstiTermini;
            var termin = Ok(napotnice.RezervirajTerminV2(prosti[0], Pacient, null, "K80", false, S38ZeljePacienta.NiDoloceno, S39MedicinskoPogojeno.NiDoloceno, DateTime.Now, false, true)).RezerviranTermin;
            Assert.Equal("Ultrazvok trebuha", Ok(napotnice.VrniRezerviranTermin(termin.IdTermina)).Termin.NazivStoritve);

            // A second search from the day after the first slot gives the target of the move. The
            // booking keeps its IdTermina, and the patient's list then shows it at the new date.
            var nov = Ok(napotnice.PriklicTermina("10001", "1002P", null, S22StopnjaNujnosti.Redno, prosti[0].Datum.AddDays(1), Pacient, "K80", null, null)).ProstiTermini[0];
            Ok(napotnice.PrestaviTerminV2(termin, new RezerviranTermin { Datum = nov.Datum, HOSId = nov.HOSId, Institucija = nov.Institucija, SifraStoritve = nov.SifraStoritve, Pacient = Pacient }, S38ZeljePacienta.KasnejsiTermin, S39MedicinskoPogojeno.NiDoloceno));
            var termini = Ok(napotnice.VrniRezerviraneTerminePacienta(Pacient.ZZZSId, "1002P", false)).Termini;
            Assert.Equal(nov.Datum, termini.Single(t => t.IdTermina == termin.IdTermina).Datum);

            Ok(napotnice.RazveljaviTerminV2(termin, S37RazlogRazveljavitveNarocila.NiVecPotrebno, "ni več potrebno"));
            // When no bookings remain the list may be null, so an empty array is used instead
            // before the check.
            Assert.DoesNotContain(napotnice.VrniRezerviraneTerminePacienta(Pacient.ZZZSId, "1002P", false).Termini ?? new RezerviranTermin[0], t => t.IdTermina == termin.IdTermina);
        }

        [Fact]
        public void VersionGatesRefuseTheOtherVersion()
        {
            // WebServicesVersion 2 is in force here, so the older RezervirajTermin is refused with
            // COS_GeneralError. Under version 1 the V2 call fails, while the older booking and
            // cancellation succeed.
            var prosti = Ok(napotnice.PriklicTermina("10001", "1002P", null, S22StopnjaNujnosti.Redno, DateTime.Today, Pacient, "K80", null, null)).ProstiTermini;
            Failed(napotnice.RezervirajTermin(prosti[0], Pacient, null, "K80", false, false, false, DateTime.Now), "COS_GeneralError");
            Version(1);
            try
            {
                Assert.Equal(S11StatusOperacije.Napaka, napotnice.RezervirajTerminV2(prosti[0], Pacient, null, "K80", false, S38ZeljePacienta.NiDoloceno, S39MedicinskoPogojeno.NiDoloceno, DateTime.Now, false, true).Status);
                var termin = Ok(napotnice.RezervirajTermin(prosti[0], Pacient, null, "K80", false, false, false, DateTime.Now)).RezerviranTermin;
                Ok(napotnice.RazveljaviTermin(termin, "napačen vnos"));
            }
            finally
            {
                Version(2);
            }
        }

        [Fact]
        public void ReferralIsIssuedSignedReadCorrectedAndCancelled()
        {
            // Service 1001P has the guideline SM-KARD-1, the same one the configuration test
            // expects.
            Assert.Equal("SM-KARD-1", Ok(napotnice.PreveriSmerniceZaStoritev("1001P")).SmernicaId);
            // With Id null, the issued referral's number comes back as DocumentId, which every
            // later call in this test uses.
            var napotnica = NapotniceDokumentiTests.Napotnica(null);
            var oddaja = Oddaj(napotnica);
            Assert.Contains("Signature", oddaja.Podpis);

            // The surname's angle brackets and ampersand come back unchanged after the trip
            // through the service, and the stored document holds a SignatureValue.
            var prebrana = Ok(napotnice.VrniNapotnico(oddaja.DocumentId, true));
            Assert.Equal(oddaja.DocumentId, prebrana.Napotnica.Id);
            Assert.Equal("Novak <&>", prebrana.Napotnica.Pacient.Priimek);
            Assert.Equal(S26StatusNapotnice.Izdana, prebrana.StatusNapotnice);
            Assert.Contains("SignatureValue", prebrana.Dokument);

            // The correction reuses the object under the service's id with a new diagnosis code
            // and signs again through the form; reading back shows the new code.
            napotnica.Id = oddaja.DocumentId;
            napotnica.SifraRazlogaNapotitve = "I25.1";
            using (SignForms())
            {
                Ok(napotnice.PopraviNapotnico(napotnica, "popravek diagnoze", null, null, null, null, null));
            }
            Assert.Equal("I25.1", Ok(napotnice.VrniNapotnico(oddaja.DocumentId, false)).Napotnica.SifraRazlogaNapotitve);

            // The cancellation reason is set on the same object before RazveljaviNapotnicoV2 signs
            // it, and the referral's status then reads Preklicana.
            napotnica.RazlogRazveljavitveSifra = S36RazlogRazveljavitveNapotnice.NaLastnoZeljo;
            napotnica.RazlogRazveljavitve = "pacient ne želi";
            using (SignForms())
            {
                Ok(napotnice.RazveljaviNapotnicoV2(napotnica, "21001", null));
            }
            Assert.Equal(S26StatusNapotnice.Preklicana, Ok(napotnice.VrniNapotnico(oddaja.DocumentId, false)).StatusNapotnice);

            // At the pharmacy the user holds no right to issue a referral.
            Ok(napotnice.Login(Convert.ToBase64String(StandInFixture.UserCertificate().RawData), S35VirCertifikata.WindowsStore, new Institucija { IdBPI = "20001" }));
            // This second login replaces the session for the rest of the test. SignForms stays
            // active so that a signature form, if one is shown, does not hold up the refused
            // issue.
            using (SignForms())
            {
                Assert.Equal("Nimate pravic za izvajanje želene operacije.", napotnice.OddajNapotnico(NapotniceDokumentiTests.Napotnica(null), null, null, null, null, null).GetSporocilo());
            }
        }

        [Fact]
        public void ReferralThatDoesNotExistIsAnError()
        {
            // Both reading and marking as used fail with Napaka for a referral number the service
            // does not hold.
            Assert.Equal(S11StatusOperacije.Napaka, napotnice.VrniNapotnico("0000999999", false).Status);
            Assert.Equal(S11StatusOperacije.Napaka, napotnice.NapotnicaPorabljena("0000999999", "21001", DateTime.Now, "1001P", DateTime.Today, false, true, true).Status);
        }

        [Fact]
        public void VisitUsageAdmissionAndValidityAreRecordedOnTheReferral()
        {
            // Each record on the referral is undone right after it is checked, before the next one
            // is made: first the visit, then admission (Vpisana), then usage (Izkoriscena), and
            // last the validity change.
            var id = Oddaj(NapotniceDokumentiTests.Napotnica(null)).DocumentId;
            var prosti = Ok(napotnice.PriklicTermina("10001", "1001P", id, S22StopnjaNujnosti.Redno, DateTime.Today, Pacient, "I20.9", null, null)).ProstiTermini;
            var termin = Ok(napotnice.RezervirajTerminV2(prosti[0], Pacient, id, "I20.9", false, S38ZeljePacienta.NiDoloceno, S39MedicinskoPogojeno.NiDoloceno, DateTime.Now, false, true)).RezerviranTermin;
            // The patient is set on the booked slot before the slot is used to create the visit.
            termin.Pacient = Pacient;
            Ok(napotnice.UstvariObiskNaNapotniciV2(termin, id, "I20.9", false, S38ZeljePacienta.NiDoloceno, S39MedicinskoPogojeno.NiDoloceno, false, true, null));
            Ok(napotnice.RazveljaviObiskNaNapotniciV2(termin, id, "21001", S37RazlogRazveljavitveNarocila.NapacenVnos, "napačen vnos"));

            var izvajalec = NapotniceDokumentiTests.Napotnica().Izvajalec;
            Ok(napotnice.SprejemPacientaNaNapotnico(id, izvajalec, DateTime.Now));
            Assert.Equal(S26StatusNapotnice.Vpisana, Ok(napotnice.VrniNapotnico(id, false)).StatusNapotnice);
            Ok(napotnice.RazveljaviSprejemPacientaNaNapotnico(id, "21001"));

            Ok(napotnice.NapotnicaPorabljena(id, "21001", DateTime.Now, "1001P", DateTime.Today, false, true, false));
            Assert.Equal(S26StatusNapotnice.Izkoriscena, Ok(napotnice.VrniNapotnico(id, false)).StatusNapotnice);
            Ok(napotnice.RazveljaviPoraboNapotnice(id, "21001"));

            Ok(napotnice.PopraviVeljavnostNapotnice(id, Pacient.ZZZSId, 6));
            // The new end date is counted from today: six months on, on the same day of the month,
            // or on the month's last day when that day does not exist, as DateTime.AddMonths
            // works. Only the date part is compared.
            Assert.Equal(DateTime.Today.AddMonths(6), Ok(napotnice.VrniNapotnico(id, false)).DatumDo.Vrednost.Date);
        }

        [Fact]
        public void CrossBorderSlotIsSubmitted()
        {
            // A slot with one service code, a country, a site name and status Aktiven is
            // submitted; only the OK status is checked.
            Ok(napotnice.OddajCezmejniTermin(new CezmejniTermin { IdTermina = "CB-1", Datum = DateTime.Today.AddDays(9), SifreStoritev = new[] { "1001P" }, Drzava = S41CezmejniTerminDrzava.Avstrija, DelovisceNaziv = "Ambulanta", Status = S40CezmejniTerminStatus.Aktiven }));
        }

        [Fact]
        public void ReferralsAreListedAndRenderedAsPdf()
        {
            var id = Oddaj(NapotniceDokumentiTests.Napotnica(null)).DocumentId;

            // The referral just issued must appear in a list for its patient from today to
            // tomorrow with status Izdana.
            var seznam = Ok(napotnice.VrniSeznamNapotnic(Pacient.ZZZSId, null, DateTime.Today, true, DateTime.Today.AddDays(1), true, new[] { S26StatusNapotnice.Izdana })).Napotnice;
            Assert.Contains(seznam, p => p.Id == id);
            var pdf = Ok(napotnice.VrniNapotnicoPdf(id, Pacient.ZZZSId)).NapotnicaPdf;
            // A PDF file begins with the four ASCII bytes %PDF.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
        }

        [Fact]
        public void AttachmentsAreStoredReplacedListedReadAndDeleted()
        {
            var id = Oddaj(NapotniceDokumentiTests.Napotnica(null)).DocumentId;
            // Correcting returns a new identification. Reading by it gives the new content and
            // only one attachment is listed, so the correction replaced the first attachment
            // rather than adding one.
            var priloga = Ok(napotnice.OddajPrilogoNapotnice(id, Encoding.UTF8.GetBytes("izvid 1"), DateTime.Now, "REPORTS", "PDF", "Izvid")).IhIdentifikacija;
            var popravljena = Ok(napotnice.PopraviPrilogoNapotnice(id, Encoding.UTF8.GetBytes("izvid 2"), DateTime.Now, "REPORTS", "PDF", "Izvid", priloga, "popravek")).IhIdentifikacija;

            Assert.Equal("izvid 2", Encoding.UTF8.GetString(Ok(napotnice.VrniPrilogoNapotnice(popravljena, id)).Priloga));
            Assert.Single(Ok(napotnice.VrniVsePrilogeNapotnice(id)).Priloge);
            Ok(napotnice.BrisiPrilogoNapotnice(id, popravljena, "ni več potrebna"));
            // After deletion the list may come back null, so an empty array is used instead.
            Assert.Empty(Ok(napotnice.VrniVsePrilogeNapotnice(id)).Priloge ?? new PovzetekPriloge[0]);
        }

        [Fact]
        public void SignatureOfAReferralIsVerified()
        {
            var oddaja = Oddaj(NapotniceDokumentiTests.Napotnica(null));
            var dokument = Ok(napotnice.VrniNapotnico(oddaja.DocumentId, false)).Dokument;

            // The signature is verified both from the document text with its signature and from
            // the referral's id and type alone.
            Ok(napotnice.PreveriPodpisDokumenta(dokument, oddaja.Podpis, false));
            Ok(napotnice.PreveriPodpisDokumenta(oddaja.DocumentId, S01TipDokumenta.Napotnica, false));
            // With display: the referral in the signature form ("Zapri"), through its own stylesheet.
            using (var timer = SignForms())
            {
                // Exactly one form shows, and the same button handler closes it.
                Ok(napotnice.PreveriPodpisDokumenta(oddaja.DocumentId, S01TipDokumenta.Napotnica, true));
                Assert.Equal(1, timer.Tag);
            }
            // Changing one name in the document makes the check fail with SignatureMismatch.
            Failed(napotnice.PreveriPodpisDokumenta(dokument.Replace("Novak", "Horvat"), oddaja.Podpis, false), "SignatureMismatch");
        }

        [Fact]
        public void RemoteDesktopSessionWorksThroughTheIKServerProgram()
        {
            // StartIKServer gives back a process and the configuration this client must load.
            // SESSIONNAME is set before the client is made and cleared in finally, so later tests
            // run without it.
            using (var ikServer = StandInFixture.StartIKServer(out var konfiguracija))
            {
                try
                {
                    System.Environment.SetEnvironmentVariable("SESSIONNAME", "RDP-Tcp#0");
                    var oddaljene = new Napotnice();
                    Ok(oddaljene.Konfiguriraj(konfiguracija));
                    Ok(oddaljene.Login(Convert.ToBase64String(StandInFixture.UserCertificate().RawData), S35VirCertifikata.WindowsStore, new Institucija { IdBPI = "10001" }));
                    Ok(oddaljene.PingIKServer());
                    Assert.Equal("21001", oddaljene.VrniStatusPrijave().IdBPI);
                    Assert.NotEmpty(Ok(oddaljene.VrniProsteBlokTermine(S34Regija.Osrednjeslovenska, "1002P", S22StopnjaNujnosti.Redno)).ProstiTermini);
                    using (SignForms())
                    {
                        var id = Ok(oddaljene.OddajNapotnico(NapotniceDokumentiTests.Napotnica(null), null, null, null, null, null)).DocumentId;
                        Assert.Equal(S26StatusNapotnice.Izdana, Ok(oddaljene.VrniNapotnico(id, false)).StatusNapotnice);
                        // SetReturnSignature reaches OperationsENAR too, so COS returns the referral with its signature.
                        Ok(oddaljene.PreveriPodpisDokumenta(id, S01TipDokumenta.Napotnica, false));
                    }
                    Ok(oddaljene.Logout());
                }
                finally
                {
                    System.Environment.SetEnvironmentVariable("SESSIONNAME", null);
                    // The IKServer process is killed and the fixture's configuration is reapplied,
                    // since Konfiguriraj here changed the static configuration.
                    ikServer.Kill();
                    standIn.Configure();
                }
            }
        }

        [Fact]
        public void PingsAnswer()
        {
            // Ping returns a bool and Echo returns its argument, while PingENAR and PingVS answer
            // with an Odgovor.
            Assert.True(napotnice.Ping());
            Assert.Equal("abc", napotnice.Echo("abc"));
            Ok(napotnice.PingENAR());
            Ok(napotnice.PingVS());
        }
    }
}
