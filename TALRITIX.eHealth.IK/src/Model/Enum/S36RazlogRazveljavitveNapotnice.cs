/*
 * Reasons for voiding a referral, each with a Slovene Description; the eight coded members carry
 * XmlValue at0.0.54 through at0.0.61 in declared order.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S36RazlogRazveljavitveNapotnice
    {
        /// <summary>
        /// Ordinal 0 and the default; it has a Description but no XmlValue, unlike the eight
        /// reasons below.
        /// </summary>
        [Description("Ni določeno")]
        NiDoloceno,

        [XmlValue(Value = "at0.0.54"), Description("eNapotnica izdelana z napačnimi podatki (napačen vnos)")]
        NapacenVnos,

        [XmlValue(Value = "at0.0.55"), Description("Storitev opravljena kot nujna")]
        OpravljenoKotNujno,

        [XmlValue(Value = "at0.0.56"), Description("Pacient opravil storitev pri zasebniku")]
        OpravilPriZasebniku,

        [XmlValue(Value = "at0.0.57"), Description("Pacient opravil storitev v tujini")]
        OpravilVTujini,

        [XmlValue(Value = "at0.0.58"), Description("Pacient odpovedal storitev na lastno željo")]
        NaLastnoZeljo,

        /// <summary>
        /// Shares its name with S37RazlogRazveljavitveNarocila.NiVecPotrebno but not its values:
        /// ordinal 6 and at0.0.59 here, against ordinal 1 and "1" there.
        /// </summary>
        [XmlValue(Value = "at0.0.59"), Description("Zaradi sprememb medicinskih indikacij storitev za pacienta ni več potrebna")]
        NiVecPotrebno,

        [XmlValue(Value = "at0.0.60"), Description("Smrt pacienta")]
        SmrtPacienta,

        [XmlValue(Value = "at0.0.61"), Description("Ostalo")]
        Ostalo
    }
}
