/*
 * Certificate-selection response: status, messages and the chosen item as a Base64RawData string.
 */
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IIzbiraCertifikataOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        string Base64RawData { get; set; }
    }
}
