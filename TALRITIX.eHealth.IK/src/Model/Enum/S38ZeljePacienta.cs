/*
 * Patient-wish reasons for a changed appointment, with Slovene Descriptions; the coded members
 * carry "1" to "4", and each ordinal equals that number.
 */
using System.ComponentModel;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S38ZeljePacienta
    {
        /// <summary>
        /// Ordinal 0 and the default, with no XmlValue code.
        /// </summary>
        [Description("Ni določeno")]
        NiDoloceno,

        [XmlValue(Value = "1"), Description("Kasnejši termin na željo pacienta")]
        KasnejsiTermin,

        [XmlValue(Value = "2"), Description("Prestavljen termin na željo pacienta")]
        PrestavljenTermin,

        [XmlValue(Value = "3"), Description("Prestavljen termin iz razlogov na strani ustanove")]
        PrestavljenTerminUstanova,

        [XmlValue(Value = "4"), Description("Zgodnejši termin na zahtevo zdravnika ZZZS")]
        ZgodnejsiTerminZdravnikZZZS,
    }
}
