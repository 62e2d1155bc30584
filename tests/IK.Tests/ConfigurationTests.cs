/*
 * Checks the library's configuration entry points. An XML document applied through
 * ConfigCommon.Konfiguriraj must reach IKConfig.Konfiguracija, its listeners and the log level.
 * Named environment presets must set their service addresses, and bad input must answer Napaka
 * without replacing the configuration. The tests share IKConfig's static state, and the
 * assembly-wide attribute below keeps tests from running in parallel.
 */
using System.Collections.Generic;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model.Enum;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IK.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void XmlConfigurationReachesKonfiguracijaAndListeners()
        {
            var seen = new List<Konfiguracija>();
            IKConfig.ConfigurationChanged listener = k => seen.Add(k);
            // The event is static, so the finally removes the listener again; otherwise later
            // configurations in other tests would still add to this list.
            IKConfig.OnConfigurationChanged += listener;
            try
            {
                var odgovor = ConfigCommon.Konfiguriraj(
                    "<Konfiguracija><NivoLogiranja>2</NivoLogiranja>" +
                    "<KonfiguracijaRecepti><UrlPoizvedbe>https://localhost:1/ePrescription-ws/queryService</UrlPoizvedbe></KonfiguracijaRecepti>" +
                    "<KonfiguracijaNapotnice><UrlNapotnice>https://localhost:1/cos</UrlNapotnice></KonfiguracijaNapotnice></Konfiguracija>");

                Assert.Equal(S11StatusOperacije.OK, odgovor.Status);
                var k = IKConfig.Konfiguracija;
                Assert.Equal(2, k.NivoLogiranja);
                Assert.Equal("https://localhost:1/ePrescription-ws/queryService", k.KonfiguracijaRecepti.UrlPoizvedbe);
                Assert.Equal("https://localhost:1/cos", k.KonfiguracijaNapotnice.UrlNapotnice);
                // Absent addresses keep their previous values.
                Assert.False(string.IsNullOrEmpty(k.KonfiguracijaRecepti.UrlPredpis));
                // Exactly one notification, carrying the very object IKConfig now holds.
                Assert.Same(k, Assert.Single(seen));
                // NivoLogiranja 2 shows up as log4net level Info on IKConfig's logger.
                Assert.Equal(log4net.Core.Level.Info, ((log4net.Repository.Hierarchy.Logger)log4net.LogManager.GetLogger(typeof(IKConfig)).Logger).Level);
            }
            finally
            {
                IKConfig.OnConfigurationChanged -= listener;
            }
        }

        [Theory]
        [InlineData("Test", "https://services-test.portal.example/ePrescription-ws/prescribeService")]
        [InlineData("Produkcija", "https://services.portal.example/ePrescription-ws/prescribeService")]
        [InlineData("Razvoj", "https://services-test.portal.example/ePrescription-ws/prescribeService")]
        public void PresetNamesConfigureTheirEnvironment(string okolje, string urlPredpis)
        {
            var odgovor = ConfigCommon.KonfigurirajOkolje(okolje);

            Assert.Equal(S11StatusOperacije.OK, odgovor.Status);
            // Razvoj resolves to the test environment's address, per the data above.
            Assert.Equal(urlPredpis, IKConfig.Konfiguracija.KonfiguracijaRecepti.UrlPredpis);
        }

        [Fact]
        public void UnknownPresetAndMalformedXmlAnswerNapaka()
        {
            var before = IKConfig.Konfiguracija;

            var malformed = ConfigCommon.Konfiguriraj("<Konfiguracija><NivoLogiranja>");
            var unknown = ConfigCommon.KonfigurirajOkolje("Neznano");

            Assert.Equal(S11StatusOperacije.Napaka, malformed.Status);
            // Malformed XML yields exactly one message, and its text begins with the library's
            // failure prefix.
            Assert.StartsWith("Napaka pri izvedbi konfiguracije", Assert.Single(malformed.SeznamSporocil).Opis);
            Assert.Equal(S11StatusOperacije.Napaka, unknown.Status);
            // Neither failing call replaced the configuration object IKConfig held before.
            Assert.Same(before, IKConfig.Konfiguracija);
        }
    }
}
