/*
 * Search response that adds a PaketReceptov array, Rezultat, to the shared Odgovor fields.
 */
using System;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class IsciPaketReceptovOdgovor : Odgovor, IIsciPaketReceptovOdgovor
    {
        public PaketReceptov[] Rezultat { get; set; }
    }
}
