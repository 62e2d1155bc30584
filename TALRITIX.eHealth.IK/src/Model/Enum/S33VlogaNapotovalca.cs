/*
 * Referrer roles tagged with XmlValue codes at0.4 to at0.7; Osebni, ordinal 0, is the default.
 */
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S33VlogaNapotovalca
    {
        [XmlValue(Value = "at0.4")] Osebni,
        [XmlValue(Value = "at0.5")] Nadomestni,
        [XmlValue(Value = "at0.6")] NMP,
        [XmlValue(Value = "at0.7")] Napotni
    }
}
