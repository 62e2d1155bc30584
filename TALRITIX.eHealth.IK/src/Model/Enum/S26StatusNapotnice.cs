/*
 * Maps each status to a Slovene label through Description and to a code string through XmlValue;
 * Neznan is ordinal 0, so an unset field holds it, with an empty code.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S26StatusNapotnice
    {
        [Description("Neznan"), XmlValue(Value = "")] Neznan,
        [Description("Izdana"), XmlValue(Value = "at0020")] Izdana,
        [Description("Vpisana"), XmlValue(Value = "at0022")] Vpisana,
        [Description("V uporabi"), XmlValue(Value = "at0023")] VUporabi,
        [Description("Izkoriščena"), XmlValue(Value = "at0024")] Izkoriscena,
        [Description("Ni izkoriščena"), XmlValue(Value = "at0025")] NiIzkoriscena,
        /// <summary>
        /// Ordinals do not follow the codes: Preklicana is ordinal 6 but carries at0021, so codes
        /// cannot be worked out from ordinals.
        /// </summary>
        [Description("Preklicana"), XmlValue(Value = "at0021")] Preklicana,
        [Description("Nedokončana"), XmlValue(Value = "at0026")] Nedokoncana
    }
}
