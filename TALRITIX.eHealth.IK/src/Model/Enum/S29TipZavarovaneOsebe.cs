/*
 * Person types tagged with XmlValue codes; ZZZSStevilka is ordinal 0, so an unset value reads as
 * it.
 */
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S29TipZavarovaneOsebe
    {
        [XmlValue(Value = "at0004")] ZZZSStevilka,
        [XmlValue(Value = "at0005")] OsebaBrezZavarovanja,
        [XmlValue(Value = "at0006")] Tujec
    }
}
