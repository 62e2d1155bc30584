/*
 * Adds a signature, a document and its identifier to the status and message list inherited from
 * Odgovor.
 */
using System;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class OddajaDokumentaOdgovor : Odgovor, IOddajaDokumentaOdgovor
    {
        public string Podpis { get; set; }
        public string Dokument { get; set; }
        public string DocumentId { get; set; }
    }
}
