/*
 * Document-submission response: status and messages plus three strings, for the document, its
 * signature and its id.
 */
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IOddajaDokumentaOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        string Dokument { get; set; }
        string Podpis { get; set; }
        string DocumentId { get; set; }
    }
}
