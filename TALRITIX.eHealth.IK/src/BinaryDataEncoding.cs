using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "B64". Ta drugačna inicializacija je potrebna zaradi vrednosti "TXT"
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum BinaryDataEncoding
{
    /// <summary>
    /// Value: "B64"
    /// </summary>
    B64,

    /// <summary>
    /// Value: "TXT"
    /// </summary>
    TXT
}
