/*
 * Medically conditioned reasons, each with a Slovene Description; the coded members carry "1" to
 * "4", matching their ordinals.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S39MedicinskoPogojeno
    {
        /// <summary>
        /// Ordinal 0 and the default, and the only member without an XmlValue, so casting a code
        /// number to this enum gives a coded member only for 1 to 4: (S39MedicinskoPogojeno)2 is
        /// PredDrugoStoritvijo.
        /// </summary>
        [Description("Ni določeno")]
        NiDoloceno,

        [XmlValue(Value = "1"), Description("Medicinska indikacija za preiskavo ob točno določenem času (pregled/preiskava vezana na določeno obdobje)")]
        TocnoDoloceno,

        [XmlValue(Value = "2"), Description("Medicinska indikacija za izvedbo pred drugo zdravstveno storitvijo (operacijo ali kontrolnim pregledom)")]
        PredDrugoStoritvijo,

        [XmlValue(Value = "3"), Description("Vezano na potrebne predhodne preiskave")]
        PotrebePredhodnePreiskave,

        [XmlValue(Value = "4"), Description("Uvrstitev na podlagi internih triažnih kriterijev oz. pridruženega stanja pacienta v okviru stopnje nujnosti")]
        InterniTriazniKriteriji,
    }
}
