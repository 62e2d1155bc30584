/*
 * Prescription-search response: status, messages and an array of ReceptRezultatIskanja results.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IIsciRecepteOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        ReceptRezultatIskanja[] Rezultat { get; set; }
    }
}
