using System;
using System.Xml.Serialization;

/// <summary>
/// Dokument HL7 CDA (ClinicalDocument); le člani, ki jih uporablja testni način razreda Recepti.
/// </summary>
[Serializable]
[XmlType(Namespace = "urn:hl7-org:v3")]
[XmlRoot("ClinicalDocument", Namespace = "urn:hl7-org:v3", IsNullable = false)]
public class POCD_MT000040ClinicalDocument
{
    public POCD_MT000040InfrastructureRoottypeId typeId { get; set; }
}

[Serializable]
[XmlType(Namespace = "urn:hl7-org:v3")]
public class POCD_MT000040InfrastructureRoottypeId
{
    [XmlAttribute]
    public string root { get; set; }

    [XmlAttribute]
    public string extension { get; set; }
}
