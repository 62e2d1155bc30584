namespace TALRITIX.eHealth.IK.Model.External
{
    using System.Xml.Serialization;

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
