using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace TALRITIX.eHealth.IK.Konfiguracija
{
    /// <summary>
    /// Konfiguracija komponente interakcije
    /// </summary>
    [Serializable]
	[ClassInterface(ClassInterfaceType.None)]
    public class KonfiguracijaInterakcije : IKonfiguracijaInterakcije
    {
        /// <summary>
        /// Naslov storitve, ki omogoca preverjanje interakcij
        /// </summary>
        public String Url { get; set; }

        /// <summary>
        /// Uporabniska koda za uporabo interakcij s strani LEXI
        /// </summary>
        public String InterakcijeClientId { get; set; }

        /// <summary>
        /// Uporabniska koda za uporabo kontraindikacij s strani LEXI
        /// </summary>
        public String KontraindikacijeClientId { get; set; }

        /// <summary>
        /// Uporabniska koda za uporabo WADA-projektnega seznama s strani LEXI
        /// </summary>
        public String WADAClientId { get; set; }
		
		/// <summary>
		/// Only takes effect through a merge when Http10ProtokolSpecified is set; otherwise
		/// Configure keeps the previous value.
		/// </summary>
		public bool Http10Protokol { get; set; }

		/// <summary>
		/// Set by XmlSerializer when Http10Protokol is present in the XML. Configure uses it to
		/// tell an absent element apart from false.
		/// </summary>
		[XmlIgnore]
		public bool Http10ProtokolSpecified { get; set; }
    }
}
