/*
 * Null is 0 and the default, with an empty description; Neobnovljiv is 1 and Obnovljivi is 2, each
 * with display text.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S03TipRecepta
    {
        [Description("")]
        Null,
        [Description("Neobnovljiv")]
        Neobnovljiv,
        [Description("Obnovljivi")]
        Obnovljivi
    }
}
