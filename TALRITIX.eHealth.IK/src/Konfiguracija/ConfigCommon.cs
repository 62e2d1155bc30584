/*
 * Both methods run their work inside Execution.ExecuteAndHandleErrors and finish in
 * IKConfig.Configure, which takes the configuration as a string. KonfigurirajOkolje picks one of
 * three preset configurations, serializes it with SerializationHelper and then takes the same path
 * as Konfiguriraj. Each delegate returns null and the second callback is empty, so
 * ExecuteAndHandleErrors decides what Odgovor comes back.
 */
using System;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;

namespace TALRITIX.eHealth.IK.Konfiguracija
{
    /// <summary>
    /// Konfiguriranje knjižnice, skupno vsem fasadam.
    /// </summary>
    internal static class ConfigCommon
    {
        /// <summary>
        /// Nastavi eno od vnaprej pripravljenih okolij: "Test", "Produkcija" ali "Razvoj".
        /// </summary>
        internal static Odgovor KonfigurirajOkolje(string okolje)
        {
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                Konfiguracija konfiguracija;
                // Matching is exact and case-sensitive, so "test" or a null name falls to default.
                switch (okolje)
                {
                    case "Test":
                        konfiguracija = IKConfig.GetConfig_Test();
                        break;
                    case "Produkcija":
                        konfiguracija = IKConfig.GetConfig_Produkcija();
                        break;
                    case "Razvoj":
                        konfiguracija = IKConfig.GetConfig_Razvoj();
                        break;
                    default:
                        // This is thrown inside the wrapped delegate, before IKConfig.Configure is
                        // called.
                        throw new SplosnaIzjema("Neznano okolje: " + okolje);
                }
                // Serializing the preset first sends it through the same Configure parsing as a
                // caller's string.
                IKConfig.Configure(SerializationHelper.Serialize(konfiguracija));
                return null;
            }, (result, odgovor) => { });
        }

        /// <summary>
        /// Nastavi konfiguracijo iz XML niza (glej IKConfig.Configure).
        /// </summary>
        internal static Odgovor Konfiguriraj(string konfiguracija)
        {
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                IKConfig.Configure(konfiguracija);
                return null;
            }, (result, odgovor) => { });
        }
    }
}
