/*
 * Contraindication-interpretation response: status, messages and the PDF document as a byte array.
 */
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IInterpretacijaKontraindikacijOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        byte[] PdfDokument { get; set; }
    }
}
