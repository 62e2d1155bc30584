using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "FLFS". Ta drugačna inicializacija je potrebna zaradi vrednosti
/// "OCCR", "OREF" in "SCH"
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum ActRelationshipFulfills
{
    /// <summary>
    /// Value: "FLFS"
    /// </summary>
    FLFS,

    /// <summary>
    /// Value: "OCCR"
    /// </summary>
    OCCR,

    /// <summary>
    /// Value: "OREF"
    /// </summary>
    OREF,

    /// <summary>
    /// Value: "SCH"
    /// </summary>
    SCH
}
