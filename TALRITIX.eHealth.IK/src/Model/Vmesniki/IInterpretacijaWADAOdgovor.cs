/*
 * WADA interpretation response that carries status, messages and PDF bytes.
 */
using TALRITIX.eHealth.IK.Model.Enum;


namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IInterpretacijaWADAOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        byte[] PdfDokument { get; set; }
    }
}
