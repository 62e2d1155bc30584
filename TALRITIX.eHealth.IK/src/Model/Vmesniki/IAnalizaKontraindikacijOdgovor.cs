/*
 * Contraindication-analysis response: extends IOdgovor with an operation status, a message array
 * and the Kontraindikacije result.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Interakcije;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IAnalizaKontraindikacijOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        Kontraindikacije Kontraindikacije { get; set; }
    }
}
