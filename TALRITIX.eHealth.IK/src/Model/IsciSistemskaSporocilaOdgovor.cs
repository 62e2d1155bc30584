/*
 * System-message search response: Odgovor with a SistemskoSporociloRezultatIskanja array, kept
 * apart from the ordinary message search.
 */
using System;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class IsciSistemskaSporocilaOdgovor : Odgovor, IIsciSistemskaSporocilaOdgovor
    {
        public SistemskoSporociloRezultatIskanja[] Rezultat { get; set; }
    }
}
