using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace TALRITIX.eHealth.IK.Konfiguracija
{
    /// <summary>
    /// Konfiguracija poizvedb
    /// </summary>
    [Serializable]
	[ClassInterface(ClassInterfaceType.None)]
    public class KonfiguracijaRecepti : IKonfiguracijaRecepti
    {
        /// <summary>
        /// Naslov storitve za poizvedbe po receptu
        /// </summary>
        public String UrlPoizvedbe { get; set; }

        /// <summary>
        /// Naslov storitve za predpis recepta
        /// </summary>
        public String UrlPredpis { get; set; }

        /// <summary>
        /// Naslov storitve za izdajo recepta
        /// </summary>
        public String UrlIzdaja { get; set; }

        /// <summary>
        /// Naslov storitve za izmenjavo sporocil
        /// </summary>
        public String UrlSporocila { get; set; }

        /// <summary>
        /// Ali je omogočen preklic podpisa med podpisovanjem
        /// </summary>
        public bool OmogociPreklicPodpisa { get; set; }

		/// <summary>
		/// Set by XmlSerializer when OmogociPreklicPodpisa is present. While it is false, Configure
		/// keeps the previous setting instead of the default false.
		/// </summary>
		[XmlIgnore]
		public bool OmogociPreklicPodpisaSpecified { get; set; }
    }
}
