/*
 * Two media values tagged with XmlValue codes; ElektronskaNapotnica, ordinal 0, is the default.
 */
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S27Medij
    {
        [XmlValue(Value = "at0029")] ElektronskaNapotnica,
        [XmlValue(Value = "at0030")] PapirnaInElektronskaNapotnica
    }
}
