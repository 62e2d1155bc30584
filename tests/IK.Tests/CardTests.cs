using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using TALRITIX.eHealth.IK;
using TALRITIX.eHealth.IK.DigSig.PinCaching;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using Xunit;
using Environment = System.Environment;

namespace IK.Tests
{
    /// <summary>
    /// Sign-in and signing with the professional smart card (KDP, NDP) and the PIN that PinManager caches, through
    /// Recepti, against the card stand-in (stubs/Card, beside IKLib.dll here) and the PinManager stand-in
    /// (stubs/PinManager), with the configuration variant stubs/ik-config-card.xml.
    /// </summary>
    [Collection("StandIn")]
    public sealed class CardTests : IDisposable
    {
        private static readonly string Card = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "ik-test-card");
        /// <summary>
        /// Read once, when the class is first used; Trim drops a trailing line break, so it does
        /// not become part of the PIN typed into PinManager.
        /// </summary>
        private static readonly string Pin = File.ReadAllText(Path.Combine(Card, "pin")).Trim();
        private readonly Recepti recepti = new Recepti();
        /// <summary>
        /// Set only by StartPinManager; stays null in a test that never starts one, and
        /// StopPinManager allows for that.
        /// </summary>
        private Process pinManager;

        public CardTests(StandInFixture standIn)
        {
            standIn.Configure();
            // Each test starts from the card configuration; a non-OK status fails the test before
            // its body runs.
            Assert.Equal(S11StatusOperacije.OK, recepti.Konfiguriraj(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ik-config-card.xml"))).Status);
        }

        public void Dispose()
        {
            StopPinManager();
            // A sign-in registers the card's certificates in the user's store (RegistrirajPKPotrdilo); they leave it
            // again, since they bear the same name as the user's own certificate that other tests look up.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(CardCertificate("HPC-Qualified"));
            store.Remove(CardCertificate("HPC-Entry"));
            store.Close();
        }

        /// <summary>The library's PIN cacher, which the first Recepti made (PinCachingEnabled).</summary>
        private static IPinCacher Cacher => (IPinCacher)typeof(PinCachingUtils).GetField("pinCacher", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private static X509Certificate2 CardCertificate(string container) => new X509Certificate2(Path.Combine(Card, container + ".cer"));

        /// <summary>Starts PinManager, the user typing <paramref name="pin"/> into it (none: not yet), and waits until the library sees its pipe.</summary>
        private void StartPinManager(string pin)
        {
            pinManager = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PinManager.exe"))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // Reads the redirected output asynchronously and discards it, so PinManager's console
            // messages cannot fill the pipe and stall the process.
            pinManager.BeginOutputReadLine();
            if (pin != null)
            {
                pinManager.StandardInput.WriteLine(pin);
            }
            // Polls until the library's cacher finds the pipe: at most 100 tries, 200 ms apart,
            // about 20 seconds, after which the assertion below fails the test.
            for (var i = 0; i < 100 && !Cacher.IsAvailable(); i++)
            {
                Thread.Sleep(200);
            }
            Assert.True(Cacher.IsAvailable());
        }

        private void StopPinManager()
        {
            if (pinManager != null && !pinManager.HasExited)
            {
                // WaitForExit after Kill, so the old process is gone before the next
                // StartPinManager; a new PinManager then knows no session.
                pinManager.Kill();
                pinManager.WaitForExit();
            }
        }

        private static string Text(System.Security.SecureString pin)
        {
            // Copies the SecureString into unmanaged memory as UTF-16; the finally zeroes and
            // frees that copy even when reading it throws.
            var pointer = Marshal.SecureStringToGlobalAllocUnicode(pin);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }

        private Odgovor Prijava(S35VirCertifikata vir) => recepti.Login(null, vir, new Institucija { IdBPI = "10001" });

        /// <summary>Signs in with the card's KDP and signs a prepared package, as the signing dialog's OK does.</summary>
        private (PaketReceptov, PodpisOdgovor) PodpisiPaket()
        {
            Assert.Equal(S11StatusOperacije.OK, Prijava(S35VirCertifikata.KDP).Status);
            // ZZZSId takes the first 9 of the Guid's 32 hex digits, giving a new patient number on
            // every call.
            var pripravljen = recepti.PripraviPaketReceptov(new PaketReceptov
            {
                DatumDokumenta = DateTime.Now,
                Pacient = new Pacient { ZZZSId = Guid.NewGuid().ToString("N").Substring(0, 9), EMSO = "0101990500006", Ime = "Janez", Priimek = "Novak" },
                Zdravnik = new Zdravnik { Ime = "IK", Priimek = "Testni Zdravnik" },
                Institucija = new Institucija { IdBPI = "10001", Naziv = "Zdravstveni dom" },
                PredpisanaZdravila = new[] { new PredpisanoZdravilo { LokalniId = "L1", TipPredpisa = S15TipPredpisa.LastniskoIme, Zdravilo = new Zdravilo { NacionalnaSifra = "058645", PoimenovanjeZdravila = "Aspirin 100 mg" } } }
            });
            Assert.Equal(S11StatusOperacije.OK, pripravljen.Status);
            return (pripravljen.PaketReceptov, recepti.PodpisPaketaReceptov(pripravljen.PaketReceptov));
        }

        [Fact]
        public void SignInTakesTheCertificateFromTheCard()
        {
            Assert.Equal(S11StatusOperacije.OK, Prijava(S35VirCertifikata.NDP).Status);
            Assert.Equal(CardCertificate("HPC-Entry").RawData, recepti.GetClientCertificate());

            Assert.Equal(S11StatusOperacije.OK, Prijava(S35VirCertifikata.KDP).Status);
            var kdp = CardCertificate("HPC-Qualified");
            Assert.Equal(kdp.RawData, recepti.GetClientCertificate());
            // RegistrirajPKPotrdilo: the card's certificate is put into the user's store.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            // Exactly one certificate with this thumbprint; Dispose removes it again.
            Assert.Single(store.Certificates.Find(X509FindType.FindByThumbprint, kdp.Thumbprint, false));
            store.Close();
        }

        [Fact]
        public void RemoteDesktopSessionSignsInWithTheCardThroughTheIKServerProgram()
        {
            using (var ikServer = StandInFixture.StartIKServer(out var konfiguracija))
            {
                try
                {
                    // Sets SESSIONNAME as a remote desktop session has it, for this process only;
                    // the finally clears it so later tests run as a local session.
                    Environment.SetEnvironmentVariable("SESSIONNAME", "RDP-Tcp#0");
                    var oddaljeni = new Recepti();
                    // Configured twice: first with the configuration StartIKServer gave out, then
                    // with the card variant.
                    Assert.Equal(S11StatusOperacije.OK, oddaljeni.Konfiguriraj(konfiguracija).Status);
                    Assert.Equal(S11StatusOperacije.OK, oddaljeni.Konfiguriraj(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ik-config-card.xml"))).Status);
                    Assert.Equal(S11StatusOperacije.OK, oddaljeni.Login(null, S35VirCertifikata.KDP, new Institucija { IdBPI = "10001" }).Status);
                    Assert.Equal(Convert.ToBase64String(CardCertificate("HPC-Qualified").RawData), oddaljeni.VrniStatusPrijave().B64EncodedClientCert);
                    Assert.Equal(S11StatusOperacije.OK, oddaljeni.Logout().Status);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SESSIONNAME", null);
                    ikServer.Kill();
                }
            }
        }

        [Fact]
        public void SignInWithoutTheCardFails()
        {
            // Points the process variable IK_CARD at a not-in-reader folder inside the card
            // folder; the finally clears it so the other tests find the card again.
            Environment.SetEnvironmentVariable("IK_CARD", Path.Combine(Card, "not-in-reader"));
            try
            {
                var odgovor = Prijava(S35VirCertifikata.KDP);
                Assert.Equal(S11StatusOperacije.Napaka, odgovor.Status);
                Assert.Contains("kartica vstavljena", odgovor.GetSporocilo());
            }
            finally
            {
                Environment.SetEnvironmentVariable("IK_CARD", null);
            }
        }

        [Fact]
        public void CardSignsWithThePinFromPinManagerAndThePackageIsSubmitted()
        {
            // The right PIN is typed as soon as PinManager starts; the signature must carry the
            // card's KDP certificate, base64 encoded inside Podpis.
            StartPinManager(Pin);
            var (paket, podpis) = PodpisiPaket();
            Assert.Equal(S11StatusOperacije.OK, podpis.Status);
            Assert.Contains(Convert.ToBase64String(CardCertificate("HPC-Qualified").RawData), podpis.Podpis);
            Assert.Equal(S11StatusOperacije.OK, recepti.OddajPaketReceptov(paket, podpis.Podpis).Status);
        }

        [Fact]
        public void PinCacheWaitsForThePinAndOpensANewSessionWhenPinManagerRestarts()
        {
            var kdp = CardCertificate("HPC-Qualified");
            // Status 7 while the user types the PIN: the cacher asks again until it has it.
            StartPinManager(null);
            // Runs on another thread, because the call keeps asking while PinManager answers
            // status 7 and returns only once the PIN is typed below.
            var pin = Task.Run(() => PinCachingUtils.GetCachedCertificatePin(S35VirCertifikata.KDP, kdp));
            Thread.Sleep(1000);
            // Still waiting after a second, since no PIN has been typed yet.
            Assert.False(pin.IsCompleted);
            pinManager.StandardInput.WriteLine(Pin);
            // pin.Result blocks until the cacher returns; Text reads the SecureString so it can be
            // compared.
            Assert.Equal(Pin, Text(pin.Result));

            // Status 8 from a new PinManager that does not know the session: InitPin again.
            StopPinManager();
            StartPinManager(Pin);
            Assert.Equal(Pin, Text(PinCachingUtils.GetCachedCertificatePin(S35VirCertifikata.KDP, kdp)));
        }

        [Fact]
        public void WrongPinStopsSigning()
        {
            StartPinManager("0000");
            var (_, podpis) = PodpisiPaket();
            Assert.Equal(S11StatusOperacije.Napaka, podpis.Status);
            Assert.Contains("Napačen PIN", podpis.GetSporocilo());
        }

        [Fact]
        public void WithoutPinManagerTheCardSignsWithoutACachedPin()
        {
            // No PinManager runs here: this instance's field is null, so StopPinManager does
            // nothing and the pipe is absent.
            StopPinManager();
            Assert.False(Cacher.IsAvailable());
            // With no cacher available, the cached PIN is empty (length 0), and signing still
            // succeeds without it.
            Assert.Equal(0, PinCachingUtils.GetCachedCertificatePin(S35VirCertifikata.KDP, CardCertificate("HPC-Qualified")).Length);
            Assert.Equal(S11StatusOperacije.OK, PodpisiPaket().Item2.Status);
        }
    }
}
