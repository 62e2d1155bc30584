/*
 * Null is 0 and the default; LastniskoIme, MagistralniPripravek and INN are 1 to 3.
 * MagistralniPripravekCBZ is appended as 4, so existing numbers stay unchanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S15TipPredpisa
    {
        [Description("")]
        Null,
        [Description("Lastniško ime")]
        LastniskoIme,
        [Description("Magistralni pripravek")]
        MagistralniPripravek,
        [Description("INN")]
        INN,
        [Description("Magistralni pripravek (CBZ)")]
        MagistralniPripravekCBZ
    }
}
