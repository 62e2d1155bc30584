using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "COMP". Ta drugačna inicializacija je potrebna zaradi vrednosti
/// "ARR", "CTRLV" in "DEP"
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum ActRelationshipHasComponent
{
    /// <summary>
    /// Value: "COMP"
    /// </summary>
    COMP,

    /// <summary>
    /// Value: "ARR"
    /// </summary>
    ARR,

    /// <summary>
    /// Value: "CTRLV"
    /// </summary>
    CTRLV,

    /// <summary>
    /// Value: "DEP"
    /// </summary>
    DEP
}
