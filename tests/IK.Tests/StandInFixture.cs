using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using EHealthServer;
using TALRITIX.eHealth.IK.Konfiguracija;
using Xunit;

namespace IK.Tests
{
    /// <summary>
    /// The stand-in servers, started once in process on the port that stubs/make-certs.sh prepared and that
    /// stubs/ik-config.xml and app.config name.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        public const int Port = 8443;

        public StandIn Server { get; } = StandIn.Start(Port);

        public StandInFixture()
        {
            MonoXmlDsig.ExternalReferences.Install();
            MonoCard.CardPaths.Install();
            // Mono's settings provider reads the entry program's .config, and the test host has none in the tests'
            // domain: the library's settings from app.config are applied here.
            var section = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/TALRITIX.eHealth.IK.Properties.Settings");
            var settings = TALRITIX.eHealth.IK.Properties.Settings.Default;
            foreach (SettingElement setting in section.Settings)
            {
                settings[setting.Name] = Convert.ChangeType(setting.Value.ValueXml.InnerText, settings.Properties[setting.Name].PropertyType);
            }
        }

        /// <summary>Points the library at the stand-in (stubs/ik-config.xml); a test class calls it in its constructor.</summary>
        public void Configure()
        {
            var odgovor = ConfigCommon.Konfiguriraj(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ik-config.xml")));
            Assert.Equal(TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK, odgovor.Status);
        }

        /// <summary>A test user's certificate with its private key, from the CurrentUser "My" store (which may also hold
        /// certificates of that name without their key).</summary>
        public static X509Certificate2 UserCertificate(string commonName = "IK Testni Zdravnik")
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                // The card's certificates of the same user (OU=HPC-…) may stand in the store too.
                return store.Certificates.Find(X509FindType.FindBySubjectName, commonName, false).Cast<X509Certificate2>().First(c => c.HasPrivateKey && !c.Subject.Contains("OU="));
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// The IKServer program on "the user's PC", with the tests' settings, exchanging files with a session through a
        /// folder of its own; gives, once it watches, the configuration (for Konfiguriraj) that names the folder.
        /// </summary>
        public static Process StartIKServer(out string konfiguracija)
        {
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var mapa = Path.Combine(Path.GetTempPath(), "IKLib-" + Guid.NewGuid().ToString("N"));
            konfiguracija = File.ReadAllText(Path.Combine(bin, "ik-config.xml")).Replace("/tmp/IKLib", mapa);
            File.WriteAllText(mapa + ".xml", konfiguracija);
            File.Copy(Path.Combine(bin, "IK.Tests.dll.config"), Path.Combine(bin, "IKServer.exe.config"), true);
            var ikServer = Process.Start(new ProcessStartInfo("mono", $"IKServer.exe \"{mapa}.xml\"") { WorkingDirectory = bin, UseShellExecute = false, RedirectStandardOutput = true });
            Assert.StartsWith("IKServer: ", ikServer.StandardOutput.ReadLine());
            return ikServer;
        }

        /// <summary>
        /// Acts on each dialog of type T as soon as it is shown, as its user would (the timer waits while it acts, which
        /// may open another dialog); disposing the timer ends it.
        /// </summary>
        public static Timer OnDialog<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (var dialog in Application.OpenForms.OfType<T>().Where(f => f.Visible).ToList())
                {
                    timer.Stop();
                    act(dialog);
                    timer.Start();
                }
            };
            timer.Start();
            return timer;
        }

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
