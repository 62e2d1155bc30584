/*
 * XmlSerializer model for the drug list sent to the interaction service. A root Podatki element
 * with no namespace holds repeated Pripravek elements, each with a form, a drug code and an
 * Ucinkovine wrapper of Ucinkovina items.
 */
namespace TALRITIX.eHealth.IK.Model.External
{
    using System.Xml.Serialization;

    /// <summary>
    /// Zdravila za analizo interakcij, kot jih storitev interakcij sprejme v XML: pripravki z nacionalno šifro,
    /// farmacevtsko obliko in učinkovinami.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class Podatki
    {
        /// <summary>
        /// XmlElement makes each array item a direct Pripravek child of the root, with no wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Pripravek")]
        public PodatkiPripravek[] Pripravek { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PodatkiPripravek
    {
        public string FarmacevtskaOblika { get; set; }

        /// <summary>
        /// byte limits the form code to 0..255, as ushort limits UcinkovinaID to 0..65535.
        /// </summary>
        public byte FarmacevtskaOblikaID { get; set; }

        /// <summary>
        /// Under XmlSerializer's Specified pattern, FarmacevtskaOblikaID is written only when this
        /// flag is true, so a value set without the flag is left out.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FarmacevtskaOblikaIDSpecified { get; set; }

        public string Zdravilo { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZdraviloSpecified { get; set; }

        /// <summary>
        /// Unlike Pripravek, these items sit inside an Ucinkovine wrapper element as Ucinkovina
        /// children.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Ucinkovina", IsNullable=false)]
        public PodatkiPripravekUcinkovina[] Ucinkovine { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class PodatkiPripravekUcinkovina
    {
        public ushort UcinkovinaID { get; set; }

        public string UcinkovinaNaziv { get; set; }
    }
}
