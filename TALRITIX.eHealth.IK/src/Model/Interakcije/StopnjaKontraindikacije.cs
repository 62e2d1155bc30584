/*
 * Contraindication levels with Slovene Descriptions, from ordinal 0 (Informativno, also the
 * default) to 4 (Kontraindikacija).
 */
using System.ComponentModel;
namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum StopnjaKontraindikacije
    {
        [Description("Informativno")]Informativno,
        [Description("Previdno")]Previdno,
        [Description("Skrajno previdno")]SkrajnoPrevidno,
        [Description("Odsvetovano")]Odsvetovano,
        [Description("Kontraindikacije")]Kontraindikacija
    }
}
