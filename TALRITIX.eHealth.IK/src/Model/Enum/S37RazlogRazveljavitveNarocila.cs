/*
 * Reasons for cancelling an order, each with a Slovene Description. Twenty coded members carry the
 * XmlValue strings "1" to "20", and each member's ordinal equals its code number.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S37RazlogRazveljavitveNarocila
    {
        /// <summary>
        /// Ordinal 0 and the default, with no XmlValue; it is the only member whose ordinal has no
        /// matching code.
        /// </summary>
        [Description("Ni določeno")]
        NiDoloceno,

        /// <summary>
        /// Because ordinal and code agree, ((int)member).ToString() gives the XmlValue of every
        /// coded member: NiVecPotrebno is 1 with "1", and ReaktivacijaNapotnice35 is 20 with "20".
        /// </summary>
        [XmlValue(Value = "1"), Description("Zaradi sprememb medicinskih indikacij storitev za pacienta ni več potrebna")]
        NiVecPotrebno,

        [XmlValue(Value = "2"), Description("Pacient bo opravil storitev drugje")]
        BoOpravilDrugje,

        [XmlValue(Value = "3"), Description("Pacient je opravil storitev drugje")]
        OpravilDrugje,

        [XmlValue(Value = "4"), Description("Pacient odpovedal storitev na lastno željo")]
        NaLastnoZeljo,

        [XmlValue(Value = "5"), Description("Pacient ni odpovedal termina")]
        NiOdpovedalTermina,

        [XmlValue(Value = "6"), Description("Storitev opravljena kot nujna")]
        OpravljenoKotNujno,

        [XmlValue(Value = "7"), Description("Smrt pacienta")]
        SmrtPacienta,

        [XmlValue(Value = "8"), Description("Ostalo")]
        Ostalo,

        /// <summary>
        /// Shares names with S36RazlogRazveljavitveNapotnice but not values: NapacenVnos is ordinal
        /// 9 with code "9" here and ordinal 1 with at0.0.54 there. OpravljenoKotNujno is likewise 6
        /// here and 2 there.
        /// </summary>
        [XmlValue(Value = "9"), Description("Uvrstitev napotnice v napačno čakalno knjigo, urnik, seznam (napačen vnos)")]
        NapacenVnos,

        [XmlValue(Value = "10"), Description("Samodejni potek termina")]
        SamodejniPotek,

        [XmlValue(Value = "11"), Description("Brez navedbe razlogov")]
        BrezRazlogov,

        [XmlValue(Value = "12"), Description("Nepričakovana hospitalizacija pacienta ali ožjega družinskega člana, ki onemogoča prihod pacienta na termin ali izvedbo zdravstvene storitve")]
        NepricakovanaHospitalizacija,

        [XmlValue(Value = "13"), Description("Nenadna bolezen, poškodba ali zdravstveno stanje pacienta ali ožjega družinskega člana, ki onemogoča prihod pacienta na termin ali izvedbo zdravstvene storitve")]
        NenadnaBolezen,

        [XmlValue(Value = "14"), Description("Smrt ožjega družinskega člana pacienta")]
        SmrtDruzinskegaClana,

        [XmlValue(Value = "15"), Description("Želja pacienta po črtanju s čakalnega seznama")]
        ZeljaPacienta,

        [XmlValue(Value = "16"), Description("Pacientova zavrnitev izvedbe zdravstvene storitve")]
        PacientovaZavrnitev,

        [XmlValue(Value = "17"), Description("Zdravstveno stanje pacienta ne omogoča izvedbe zdravstvene storitve, zaradi katere je uvrščen na čakalni seznam")]
        ZdravstvenoStanje,

        [XmlValue(Value = "18"), Description("Neopravičena odsotnost od termina")]
        NeopravicenaOdsotnost,

        [XmlValue(Value = "19"), Description("Druga ali katera koli naslednja uvrstitev na čakalni seznam za isto zdravstveno storitev")]
        NaslednjaUvrstitev,

        /// <summary>
        /// The 35-day window appears only in the Description text; nothing in the enum enforces it.
        /// </summary>
        [XmlValue(Value = "20"), Description("Reaktivacija napotnice znotraj 35 dni od datuma termina in v primeru neupravičenega razloga za preklic naročila")]
        ReaktivacijaNapotnice35
    }
}
