/*
 * Null is 0 and the default, with an empty description; Akutna is 1 and Kronicna is 2.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S13TipTerapije
    {
        [Description("")]
        Null,
        [Description("Akutna")]
        Akutna,
        [Description("Kronična")]
        Kronicna
    }
}
