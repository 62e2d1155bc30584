/*
 * Lists twelve regions plus an empty Null entry, each with an XmlValue code and a Slovene
 * Description; the codes are two-digit, zero-padded strings.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S34Regija
    {
        /// <summary>
        /// Null is ordinal 0 and the default, with an empty code and label. For the other members
        /// the ordinal equals the code's number: Pomurska is 1 with "01", ObalnoKraska is 12 with
        /// "12".
        /// </summary>
        [XmlValue(Value = ""), Description("")]Null,
        [XmlValue(Value = "01"), Description("Pomurska")]Pomurska,
        [XmlValue(Value = "02"), Description("Podravska")]Podravska,
        [XmlValue(Value = "03"), Description("Koroška")]Koroska,
        [XmlValue(Value = "04"), Description("Savinjska")]Savinjska,
        [XmlValue(Value = "05"), Description("Zasavska")]Zasavska,
        [XmlValue(Value = "06"), Description("Posavska")]Posavska,
        [XmlValue(Value = "07"), Description("Jugovzhodna Slovenija")]JugovzhodnaSlovenija,
        [XmlValue(Value = "08"), Description("Osrednjeslovenska")]Osrednjeslovenska,
        [XmlValue(Value = "09"), Description("Gorenjska")]Gorenjska,
        [XmlValue(Value = "10"), Description("Primorsko-notranjska")]PrimorskoNotranjska,
        [XmlValue(Value = "11"), Description("Goriška")]Goriska,
        [XmlValue(Value = "12"), Description("Obalno-kraška")]ObalnoKraska
    }
}
