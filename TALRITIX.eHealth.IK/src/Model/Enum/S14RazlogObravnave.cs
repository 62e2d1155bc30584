/*
 * Members take values 0 to 6 in declaration order, each with a display description and an XmlValue
 * code. The codes run from at0.0.4 to at0.0.9 in the same order.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S14RazlogObravnave
    {
        /// <summary>
        /// Null is 0 and the default, and it carries an empty code and an empty description.
        /// </summary>
        [Description("")]
        [XmlValue(Value = "")]
        Null,
        [Description("Bolezen - preventiva")]
        [XmlValue(Value = "at0.0.4")]
        BolezenPreventiva,
        [Description("Poškodba izven dela")]
        [XmlValue(Value = "at0.0.5")]
        PoskodbaIzvenDela,
        [Description("Poklicna bolezen")]
        [XmlValue(Value = "at0.0.6")]
        PoklicnaBolezen,
        [Description("Poškodba pri delu")]
        [XmlValue(Value = "at0.0.7")]
        PoskodbaPriDelu,
        [Description("Poškodba po tretji osebi izven dela")]
        [XmlValue(Value = "at0.0.8")]
        PoskodbaPoTretjiOsebiIzvenDela,
        [Description("Transplantacija")]
        [XmlValue(Value = "at0.0.9")]
        Transplantacija
    }
}
