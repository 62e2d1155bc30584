/*
 * Prescription-package search response: status, messages and an array of PaketReceptov results.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IIsciPaketReceptovOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        PaketReceptov[] Rezultat { get; set; }
    }
}
