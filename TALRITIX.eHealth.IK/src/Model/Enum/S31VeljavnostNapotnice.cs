/*
 * Two validity kinds tagged with XmlValue codes; Enkratna, ordinal 0, is the default.
 */
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S31VeljavnostNapotnice
    {
        [XmlValue(Value = "at0.0.0.65")] Enkratna,
        [XmlValue(Value = "at0.0.0.66")] Obdobna
    }
}
