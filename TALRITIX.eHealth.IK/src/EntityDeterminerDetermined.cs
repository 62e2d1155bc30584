using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

/// <summary>
/// Vrednost podadtka je "KIND". Ta drugačna inicializacija  je potrebna zaradi vrednosti "QUANTIFIED_KIND" 
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "urn:hl7-org:v3")]
public enum EntityDeterminerDetermined
{
    /// <summary>
    /// Value: "KIND"
    /// </summary>
    KIND,

    /// <summary>
    /// Value: "QUANTIFIED_KIND"
    /// </summary>
    QUANTIFIED_KIND
}
