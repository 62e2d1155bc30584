using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "DEV". Ta drugačna inicializacija je potrebna zaradi vrednosti 
/// "CER" in "MODDV"
/// </summary>    
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum EntityClassDevice
{
    /// <summary>
    /// Value: "DEV"
    /// </summary>
    DEV,

    /// <summary>
    /// Value: "CER"
    /// </summary>
    CER,

    /// <summary>
    /// Value: "MODDV"
    /// </summary>
    MODDV
}
