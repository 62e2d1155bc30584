/*
 * Second prescription-search response, holding ReceptRezultatIskanja2 items in Rezultat instead of
 * ReceptRezultatIskanja.
 */
using System;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class IsciRecepte2Odgovor : Odgovor, IIsciRecepte2Odgovor
    {
        public ReceptRezultatIskanja2[] Rezultat { get; set; }
    }
}
