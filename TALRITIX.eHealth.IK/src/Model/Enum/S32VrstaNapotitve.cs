using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S32VrstaNapotitve
    {
        /// <summary>
        /// Ordinal 0 and therefore the default; unlike the other six members it carries no XmlValue
        /// attribute, only a Description.
        /// </summary>
        [Description("Ni določeno")]
        NiDoloceno,

        [XmlValue(Value = "at0.0.0.59"), Description("Napotitev na ambulantno obravnavo pri specialistu na pobudo izbranega zdravnika")]
        AmbulantnaObravnava,

        [XmlValue(Value = "at0.0.0.60"), Description("Napotitev, ki jo je naročil specialist (kontrolni pregled)")]
        NarociloSpecialista,

        [XmlValue(Value = "at0.0.0.61"), Description("Napotitev v bolnišnico")]
        VBolnisnico,

        [XmlValue(Value = "at0.0.0.62"), Description("Napotitev na diagnostično preiskavo na pobudo izbranega zdravnika")]
        DiagPreiskavaPobudaZdravnika,

        [XmlValue(Value = "at0.0.0.63"), Description("Napotitev na diagnostično preiskavo na pobudo specialista")]
        DiagPreiskavaPobudaSpecialista,

        [XmlValue(Value = "at0.0.0.64"), Description("Napotitve v času dežurne in urgentne službe")]
        DezurnaInUrgentnaSluzba
    }
}
