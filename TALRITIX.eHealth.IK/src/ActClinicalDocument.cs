using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "DOCCLIN". Ta drugačna inicializacija je potrebna zaradi vrednosti "CDALVLONE"
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum ActClinicalDocument
{
    /// <summary>
    /// Value: "DOCCLIN"
    /// </summary>
    DOCCLIN,
    
    /// <summary>
    /// Value: "CDALVLONE"
    /// </summary>
    CDALVLONE
}
