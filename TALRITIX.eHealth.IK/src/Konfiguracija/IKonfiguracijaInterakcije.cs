/*
 * Holds one service URL, three separate client identifiers and the boolean Http10Protokol switch.
 */
namespace TALRITIX.eHealth.IK.Konfiguracija
{
    public interface IKonfiguracijaInterakcije
    {
        string Url { get; set; }
        string InterakcijeClientId { get; set; }
        string KontraindikacijeClientId { get; set; }
        string WADAClientId { get; set; }
        bool Http10Protokol { get; set; }
    }
}
