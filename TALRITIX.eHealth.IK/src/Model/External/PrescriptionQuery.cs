namespace TALRITIX.eHealth.IK.Model.External
{
    using System.Xml.Serialization;

    /// <summary>
    /// Poizvedba po receptih (customQuery, customQueryExtended): pogoji iskanja in najdeni zapisi.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mz.gov.si/eprescription")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.mz.gov.si/eprescription", IsNullable=false)]
    public partial class PrescriptionQuery
    {
        public string idPacienta { get; set; }

        public string emso { get; set; }

        public string bpiOseba { get; set; }

        public string bpiOrganizacija { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime datumOd { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumOdSpecified { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime datumDo { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumDoSpecified { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("record")]
        public PrescriptionQueryRecordType[] record { get; set; }
    }

    /// <summary>
    /// En najdeni recept; konzultacija in sistemskoSporocilo le v razširjeni poizvedbi.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class PrescriptionQueryRecordType
    {
        public string idPaketa { get; set; }

        public string idPredpisa { get; set; }

        public System.DateTime datum { get; set; }

        public string idPacienta { get; set; }

        public string pacientIme { get; set; }

        public string bpiOseba { get; set; }

        public string osebaIme { get; set; }

        public string bpiOrganizacija { get; set; }

        public string organizacijaIme { get; set; }

        public string sifraZdravila { get; set; }

        public string nazivZdravila { get; set; }

        public string status { get; set; }

        public PrescriptionQueryRecordTypeKonzultacija konzultacija { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool konzultacijaSpecified { get; set; }

        public PrescriptionQueryRecordTypeSistemskoSporocilo sistemskoSporocilo { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sistemskoSporociloSpecified { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mz.gov.si/eprescription")]
    public enum PrescriptionQueryRecordTypeKonzultacija
    {
        O,
        
        N,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mz.gov.si/eprescription")]
    public enum PrescriptionQueryRecordTypeSistemskoSporocilo
    {
        R,
        
        U,
    }
}
