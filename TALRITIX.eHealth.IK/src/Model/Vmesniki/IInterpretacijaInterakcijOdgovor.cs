/*
 * Interaction-interpretation response: status and messages as in the analysis responses, plus PDF
 * bytes and an integer risk score.
 */
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IInterpretacijaInterakcijOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        byte[] PdfDokument { get; set; }
        int OcenaTveganja { get; set; }
    }
}
