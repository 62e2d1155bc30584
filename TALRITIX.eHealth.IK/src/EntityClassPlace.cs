using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "PLC". Ta drugačna inicializacija je potrebna zaradi vrednosti 
/// "CITY", "COUNTRY", "COUNTY" in "PROVINCE"
/// </summary>  
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum EntityClassPlace
{
    /// <summary>
    /// Value: "PLC"
    /// </summary>
    PLC,

    /// <summary>
    /// Value: "CITY"
    /// </summary>
    CITY,

    /// <summary>
    /// Value: "COUNTRY"
    /// </summary>
    COUNTRY,

    /// <summary>
    /// Value: "COUNTY"
    /// </summary>
    COUNTY,

    /// <summary>
    /// Value: "PROVINCE"
    /// </summary>
    PROVINCE
}
