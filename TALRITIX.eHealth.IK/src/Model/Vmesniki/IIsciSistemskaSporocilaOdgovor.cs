/*
 * System-message search response: status, messages and an array of
 * SistemskoSporociloRezultatIskanja results.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IIsciSistemskaSporocilaOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        SistemskoSporociloRezultatIskanja[] Rezultat { get; set; }
    }
}
