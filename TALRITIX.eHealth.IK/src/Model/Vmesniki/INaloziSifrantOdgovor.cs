/*
 * Codebook-load response: status, messages and the codebook returned as a single string.
 */
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface INaloziSifrantOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        string Sifrant { get; set; }
    }
}
