using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Vmesniki
{
    /// <summary>
    /// Skupni del vseh odgovorov knjižnice.
    /// </summary>
    public interface IOdgovor
    {
        S11StatusOperacije Status { get; set; }
        Sporocilo[] SeznamSporocil { get; set; }
    }
}
