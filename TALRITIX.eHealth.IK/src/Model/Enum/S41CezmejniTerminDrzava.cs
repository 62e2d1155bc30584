/*
 * Countries for cross-border appointments, each using its two-letter code as both XmlValue and
 * Description; NiDoloceno, ordinal 0, has no code.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S41CezmejniTerminDrzava
    {
        [Description("Ni določeno")]
        NiDoloceno,

        /// <summary>
        /// The coded members follow StateType's order one ordinal higher: Avstrija is 1 here and
        /// StateType.AT is 0, so a direct int cast between the two enums is off by one.
        /// </summary>
        [XmlValue(Value = "AT"), Description("AT")]
        Avstrija,

        [XmlValue(Value = "BA"), Description("BA")]
        BosnaInHercegovina,

        [XmlValue(Value = "DE"), Description("DE")]
        Nemcija,

        [XmlValue(Value = "HR"), Description("HR")]
        Hrvaska,

        [XmlValue(Value = "HU"), Description("HU")]
        Madzarska,

        [XmlValue(Value = "IT"), Description("IT")]
        Italija,

        [XmlValue(Value = "MK"), Description("MK")]
        Makedonija,

        [XmlValue(Value = "RS"), Description("RS")]
        Srbija,

        [XmlValue(Value = "CH"), Description("CH")]
        Svica,

        [XmlValue(Value = "XK"), Description("XK")]
        Kosovo,
    }
}
