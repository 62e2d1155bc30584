/*
 * Interaction-analysis response: adds an operation status, a message list and the
 * AnalizaInterakcij result to IOdgovor.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Interakcije;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    public interface IAnalizaInterakcijOdgovor : IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
        AnalizaInterakcij AnalizaInterakcij { get; set; }
    }
}
