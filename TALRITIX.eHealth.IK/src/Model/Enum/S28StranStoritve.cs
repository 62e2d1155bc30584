/*
 * Sides of a service tagged with XmlValue codes; Neznano is ordinal 0 and therefore the default.
 */
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S28StranStoritve
    {
        [XmlValue(Value = "at0.0.2")] Neznano,
        [XmlValue(Value = "at0.0.3")] Leva,
        [XmlValue(Value = "at0.0.13")] Desna
    }
}
