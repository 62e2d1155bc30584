/*
 * Returns a dispensing both as the IzdajaZdravila model and as document text with its signature.
 */
using System;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class VrniIzdajoZdravilaOdgovor : Odgovor
    {
        public IzdajaZdravila IzdajaZdravila { get; set; }
        public string Podpis { get; set; }
        public string Dokument { get; set; }
    }
}
