/*
 * Returns a prescription package both as the PaketReceptov model and as document text with its
 * signature.
 */
using System;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class VrniPaketReceptovOdgovor : Odgovor
    {
        public PaketReceptov PaketReceptov { get; set; }
        public string Podpis { get; set; }
        public string Dokument { get; set; }
    }
}
