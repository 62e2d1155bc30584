/*
 * Prescription-search response with ReceptRezultatIskanja2 results, parallel to
 * IIsciRecepteOdgovor; it also carries status and messages.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IIsciRecepte2Odgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        ReceptRezultatIskanja2[] Rezultat { get; set; }
    }
}
