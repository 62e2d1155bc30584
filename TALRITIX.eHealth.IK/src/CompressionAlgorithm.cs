using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "DF". Ta drugačna inicializacija je potrebna zaradi vrednosti 
/// "GZ", "Z" in "ZL"
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum  CompressionAlgorithm
{
    /// <summary>
    /// Value: "DF"
    /// </summary>
    DF,

    /// <summary>
    /// Value: "GZ"
    /// </summary>
    GZ,

    /// <summary>
    /// Value: "Z"
    /// </summary>
    Z,

    /// <summary>
    /// Value: "ZL"
    /// </summary>
    ZL
}
