/*
 * Data model for the contraindication analysis. KontraindikacijeFilter carries patient data and a
 * minimum level for each category into the service, and Kontraindikacije carries the results back,
 * one KontraindikacijaZdravilo per drug with its findings in four category arrays. Each finding
 * pairs an answer and a level with a MonografijaKontraindikacije. That monograph's five choice
 * lists share one shape, a selected text plus its options. The Specified flags and XmlElement
 * attributes fix how XmlSerializer lays these types out.
 */
using System;
using System.Xml.Serialization;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    /// <summary>
    /// Rezultat analize kontraindikacij: ugotovitve po zdravilih in zdravila, ki jih storitev ne pozna.
    /// </summary>
    [Serializable]
    public class Kontraindikacije
    {
        public string Napaka { get; set; }
        /// <summary>
        /// Unknown drugs come back as Zdravilo objects here, while AnalizaWADA lists them as plain
        /// codes.
        /// </summary>
        public Zdravilo[] NeznanaZdravila { get; set; }
        public string IdTransakcije { get; set; }
        public Status Status { get; set; }
        public KontraindikacijaZdravilo[] KontraindikacijeZdravilo { get; set; }
    }

    /// <summary>
    /// Kontraindikacije enega zdravila (Zdravilo je nacionalna šifra) po nosečnosti, dojenju, starosti in spolu.
    /// </summary>
    [Serializable]
    public class KontraindikacijaZdravilo
    {
        public string Zdravilo { get; set; }
        public string Naziv { get; set; }
        /// <summary>
        /// Each category is an array, so one drug can carry several findings per category.
        /// </summary>
        public KontraindikacijaPodatki[] Nosecnost { get; set; }
        public KontraindikacijaPodatki[] Dojenje { get; set; }
        public KontraindikacijaPodatki[] Starost { get; set; }
        public KontraindikacijaPodatki[] Spol { get; set; }
    }

    [Serializable]
    public class KontraindikacijaPodatki
    {
        public string Odgovor { get; set; }
        public StopnjaKontraindikacije Stopnja { get; set; }
        public MonografijaKontraindikacije Monografija { get; set; }
    }

    /// <summary>
    /// Podatki o pacientu za analizo kontraindikacij; ...Stopnja je najnižja stopnja, ki jo storitev še vrne.
    /// </summary>
    [Serializable]
    public class KontraindikacijeFilter
    {
        public DateTime DatumRojstva { get; set; }
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; XmlSerializer writes DatumRojstva only
        /// when the flag is true, since an unset DateTime would otherwise go out as 0001-01-01.
        /// </summary>
        [XmlIgnore]
        public bool DatumRojstvaSpecified { get; set; }
        public DateTime PricakovanDatumRojstva { get; set; }
        /// <summary>
        /// Same pattern as DatumRojstvaSpecified; without it the expected date is always written.
        /// </summary>
        [XmlIgnore]
        public bool PricakovanDatumRojstvaSpecified { get; set; }
        public S08Spol Spol { get; set; }
        public bool Nosecnost { get; set; }
        public bool Dojenje { get; set; }
        public bool InfoZdravila { get; set; }
        public StopnjaKontraindikacije StarostStopnja { get; set; }
        public StopnjaKontraindikacije SpolStopnja { get; set; }
        public StopnjaKontraindikacije NosecnostStopnja { get; set; }
        public StopnjaKontraindikacije DojenjeStopnja { get; set; }
    }

    /// <summary>
    /// Monografija kontraindikacije, kot jo storitev pošlje v XML; izbire (selected) so besedila storitve.
    /// </summary>
    [Serializable]
    public class MonografijaKontraindikacije
    {
        public string Naslov { get; set; }
        public string Besedilo { get; set; }
        /// <summary>
        /// These lowercase member names are the XML element names as they stand, since no attribute
        /// renames them.
        /// </summary>
        public SeverityLevels severitylevels { get; set; }
        public PlacentalTransfers placentaltransfers { get; set; }
        public BreastFeedingExcreteds breastfeedingexcreteds { get; set; }
        public BreastFeedingAaps breastfeedingaaps { get; set; }
        public BreastFeedingRatings breastfeedingratings { get; set; }
    }

    [Serializable]
    public class SeverityLevels : ISeverityLevels
    {
        public string selected { get; set; }
        /// <summary>
        /// XmlElement writes each option as a repeated severitylevel element directly under its
        /// parent, with no extra wrapper.
        /// </summary>
        [XmlElement]
        public string[] severitylevel { get; set; }
    }

    /// <summary>
    /// Možnosti prehoda skozi placento so v vrstnem redu StopnjaPlacentalTransfer.
    /// </summary>
    [Serializable]
    public class PlacentalTransfers : IPlacentalTransfers
    {
        public string selected { get; set; }
        [XmlElement]
        public string[] placentaltransfer { get; set; }
    }

    [Serializable]
    public class BreastFeedingExcreteds : IBreastFeedingExcreteds
    {
        public string selected { get; set; }
        [XmlElement]
        public string[] breastfeedingexcreted { get; set; }
    }

    [Serializable]
    public class BreastFeedingAaps : IBreastFeedingAaps
    {
        public string selected { get; set; }
        [XmlElement]
        public string[] breastfeedingaap { get; set; }
    }

    [Serializable]
    public class BreastFeedingRatings : IBreastFeedingRatings
    {
        public string selected { get; set; }
        [XmlElement]
        public string[] breastfeedingrating { get; set; }
    }
}
