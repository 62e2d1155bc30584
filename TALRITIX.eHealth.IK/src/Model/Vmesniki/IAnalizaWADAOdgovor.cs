/*
 * WADA analysis response: extends IOdgovor with an operation status, messages and the AnalizaWADA
 * result.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Interakcije;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IAnalizaWADAOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        AnalizaWADA AnalizaWADA { get; set; }
    }
}
