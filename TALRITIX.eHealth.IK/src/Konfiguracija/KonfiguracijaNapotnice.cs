/*
 * Referral settings are plain properties, reachable from COM only through IKonfiguracijaNapotnice
 * because no class interface is generated.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace TALRITIX.eHealth.IK.Konfiguracija
{
    /// <summary>
    /// Konfiguracija napotnic
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class KonfiguracijaNapotnice : IKonfiguracijaNapotnice
    {
        public String UrlNapotnice { get; set; }

        public String ApiKey { get; set; }

        public bool NovaVizualizacija { get; set; }

        /// <summary>
        /// XmlSerializer reads these NameSpecified flags to decide whether NovaVizualizacija and
        /// WebServicesVersion are written, and sets them when those elements are read.
        /// </summary>
        [XmlIgnore]
        public bool NovaVizualizacijaSpecified { get; set; }

        public String HealthcareProviderSpecificIndex { get; set; }

        public int WebServicesVersion { get; set; }

        [XmlIgnore]
        public bool WebServicesVersionSpecified { get; set; }
    }
}
