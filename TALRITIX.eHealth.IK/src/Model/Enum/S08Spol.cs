/*
 * Each member carries an XmlValue code and a display description. Null is 0 and the default, and
 * it maps to at0022 rather than the lowest code.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S08Spol
    {
        [XmlValue(Value = "at0022")]
        [Description("Nedoločeno")]
        Null,
        [XmlValue(Value = "at0020")]
        [Description("Moški")]
        Moski,
        [XmlValue(Value = "at0021")]
        [Description("Ženski")]
        Zenski
    }
}
