using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using TALRITIX.eHealth.IK.DigSig.PinCaching;

namespace TALRITIX.eHealth.IK.Konfiguracija
{
    /// <summary>
    /// Konfiguracija knjižnice
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class Konfiguracija : IKonfiguracija
    {
        // Obvezni parametri

        /// <summary>
        /// Nivo logiranja:<br/>
        /// 0=error, 1=warn, 2=info, 3=debug
        /// </summary>
        public Int32 NivoLogiranja { get; set; }

        /// <summary>
        /// Ali je bila vrednost NivoLogiranja nastavljena
        /// </summary>
        [XmlIgnore]
        public Boolean NivoLogiranjaSpecified { get; set; }

        // Neobvezni parametri

        /// <summary>
        /// Pot do imenika, v katerega se bodo logirala sporocila.<br/>
        /// Ce je vrednost prazna se sporocila ne logirajo.
        /// </summary>
        public String ImenikLogiranja { get; set; }

        /// <summary>
        /// Ali se bodo izvajale meritve casa klicev oddaljenih storitev
        /// </summary>
        public Boolean CasovnaDiagnostika { get; set; }

        /// <summary>
        /// Ali je bila vrednost CasovnaDiagnostika nastavljena
        /// </summary>
        [XmlIgnore]
        public Boolean CasovnaDiagnostikaSpecified { get; set; }

        /// <summary>
        /// Ali se bodo po inicializaciji installirali server in client trusted certifikati
        /// </summary>
        public Boolean NamestiKorenskoPotrdilo { get; set; }

        /// <summary>
        /// Ali je bila vrednost NamestiKorenskoPotrdilo nastavljena
        /// </summary>
        [XmlIgnore]
        public Boolean NamestiKorenskoPotrdiloSpecified { get; set; }

        /// <summary>
        /// Ali se bodo pri inicializaciji 'trust-ali' root certifikati izdajatelja Republika Slovenija - overitelj ZZZS G2
        /// </summary>
        public Boolean NamestiZZZSKorenskoPotrdilo { get; set; }

        /// <summary>
        /// Ali je bila vrednost NamestiZZZSKorenskoPotrdilo nastavljena
        /// </summary>
        [XmlIgnore]
        public Boolean NamestiZZZSKorenskoPotrdiloSpecified { get; set; }

        /// <summary>
        /// Ali se bodo pri inicializaciji 'pinali' najbolj pogosti delujoči intermediate root certifikati ponudnikov.
        /// </summary>
        public Boolean NamestiPOSTArCAKorenskoPotrdilo { get; set; }

        /// <summary>
        /// Ali je bila vrednost NamestiPOSTArCAKorenskoPotrdilo nastavljena
        /// </summary>
        [XmlIgnore]
        public Boolean NamestiPOSTArCAKorenskoPotrdiloSpecified { get; set; }
        
        /// <summary>
        /// Ali se bo ob setContext klicu dodatno registriralo potrdilo za overjanje podpisov v spletnemu brskalniku
        /// </summary>
        public Boolean RegistrirajPKPotrdilo { get; set; }

        /// <summary>
        /// Ali je bila vrednost RegistrirajPKPotrdilo nastavljena
        /// </summary>
        [XmlIgnore]
        public Boolean RegistrirajPKPotrdiloSpecified { get; set; }

        /// <summary>
        /// Naslov SecurityTokenService servisa, ki se uporablja za avtentikacijo pri klicu web storitev za vloge
        /// in interakcije
        /// </summary>
        public String UrlVarnostnaShema { get; set; }

        /// <summary>
        /// Koliko sekund naj knjižnica čaka na odgovor spletnih storitev
        /// </summary>
		public int CakajNaSpletnoStoritev { get; set; }

	    /// <summary>
	    /// Set by XmlSerializer when the element is present. Configure keeps the previous timeout
	    /// while this is false.
	    /// </summary>
	    [XmlIgnore]
		public bool CakajNaSpletnoStoritevSpecified { get; set; }

        /// <summary>
        /// Določi ali naj se gesli za dostop do kartice shranjujeta v pomnilniku dokler se PIN 2 krat zaporedoma zmotno ne vpiše 
        /// pri podpisovanju
        /// </summary>
        public bool PinCachingEnabled { get; set; }

		/// <summary>
		/// False means the element was absent. Configure then keeps the previous setting instead of
		/// reading the default false.
		/// </summary>
		[XmlIgnore]
	    public bool PinCachingEnabledSpecified { get; set; }
        
        /// <summary>
        /// Določa katero implementacijo za shranjevanje gesel se uporabi
        /// </summary>
        [Obsolete]
        public PinCacherImplementation PinCacherImplementation { get; set; }

	    /// <summary>
	    /// Kept in step with the obsolete property it flags, so that Configure can still carry the
	    /// previous choice forward.
	    /// </summary>
	    [XmlIgnore]
	    [Obsolete]
	    public bool PinCacherImplementationSpecified { get; set; }





        // Konfiguracija posamezenga dela knjiznice

        /// <summary>
        /// Konfiguracija poizvedb
        /// </summary>
        public KonfiguracijaRecepti KonfiguracijaRecepti { get; set; }

        /// <summary>
        /// Konfiguracija interakcij
        /// </summary>
        public KonfiguracijaInterakcije KonfiguracijaInterakcije { get; set; }

        /// <summary>
        ///  Konfiguracija napotnic
        /// </summary>
        public KonfiguracijaNapotnice KonfiguracijaNapotnice { get; set; }

        /// <summary>
        ///  Koliko naj čaka lokalna knjižnica na odgovor oddaljene do povratka iz oddaljenega klica
        /// </summary>
        public Int32 CakajNaOdgovor { get; set; }

        /// <summary>
        /// Ali je bila vrednost CakajNaOdgovor nastavljena
        /// </summary>
        [XmlIgnore]
        public bool CakajNaOdgovorSpecified { get; set; }

        /// <summary>
        /// Pot do lokalne mape v katero bodo datoteke zapisovane obenem pa tudi mapa, ki jo bodo prebirali komponenti,
        /// ki niso del knjižnice, na primer Fileserver.
        /// </summary>
        public String LokalnaMapa { get; set; }

        /// <summary>
        /// Pot do oddaljene mape v katero bodo datoteke pisale komponente, ki niso del knjižnice, recimo Fileserver,
        /// obenem pa tudi mapa iz katere bo knjižnica brala datoteke v primeru oddaljenega delovanja.
        /// </summary>
        public String OddaljenaMapa { get; set; }

        /// <summary>
        /// Ali se naj datoteka izbriše po opravljenem branju
        /// </summary>
        public Boolean IzbrisiDatotekoPoBranju { get; set; }

        /// <summary>
        /// Ali je bila vrednost IzbrisiDatotekoPoBranju nastavljena
        /// </summary>
        [XmlIgnore]
        public bool IzbrisiDatotekoPoBranjuSpecified { get; set; }

        /// <summary>
        /// Ali je omogočena uporaba oddaljene mape
        /// </summary>
        public Boolean OmogociOddaljenoDelo { get; set; }

        /// <summary>
        /// Ali je bila vrednost OmogociOddaljenoDelo nastavljena
        /// </summary>
        [XmlIgnore]
        public bool OmogociOddaljenoDeloSpecified { get; set; }
    }
}
