using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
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

        /// <summary>A test user's certificate with its private key, from the CurrentUser "My" store.</summary>
        public static X509Certificate2 UserCertificate(string commonName = "IK Testni Zdravnik")
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                // The store may also hold other certificates of the same name without their key (a card's, registered at sign-in).
                return store.Certificates.Find(X509FindType.FindBySubjectName, commonName, false).Cast<X509Certificate2>().First(c => c.HasPrivateKey);
            }
            finally
            {
                store.Close();
            }
        }

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
