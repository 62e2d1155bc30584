using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "SPLY". Ta drugačna inicializacija je potrebna zaradi vrednosti "DIET"
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum ActClassSupply
{
    /// <summary>
    /// Value: "SPLY"
    /// </summary>
    SPLY,

    /// <summary>
    /// Value: "DIET"
    /// </summary>
    DIET
}
