/*
 * Stalni is 0 and the default, with code at0011; Zacasni carries at0014, each with display text.
 */
using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    /// <summary>
    /// S25 - šifrant Tip naslova
    /// </summary>
    public enum S25TipNaslova
    {
        [XmlValue(Value = "at0011")]
        [Description("Stalni")]
        Stalni,
        [XmlValue(Value = "at0014")]
        [Description("Začasni")]
        Zacasni
    }
}
