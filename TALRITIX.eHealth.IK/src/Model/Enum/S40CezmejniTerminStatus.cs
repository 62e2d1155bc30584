/*
 * Cross-border slot states coded "1" to "3" in XmlValue, with NiDoloceno at 0 and no code.
 * SlotStatusType uses the same codes, but its Item1 is ordinal 0 where Aktiven is 1.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S40CezmejniTerminStatus
    {
        [Description("Ni določeno")]
        NiDoloceno,

        [XmlValue(Value = "1"), Description("Aktiven")]
        Aktiven,

        [XmlValue(Value = "2"), Description("Preklic")]
        Preklic,

        [XmlValue(Value = "3"), Description("Sprememba")]
        Sprememba
    }
}
