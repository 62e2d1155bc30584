/*
 * Message search response: status, messages and an array of SporociloRezultatIskanja results.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IIsciSporocilaOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        SporociloRezultatIskanja[] Rezultat { get; set; }
    }
}
