/*
 * Holds four separate service URLs, UrlPoizvedbe, UrlPredpis, UrlIzdaja and UrlSporocila, plus the
 * OmogociPreklicPodpisa switch.
 */
namespace TALRITIX.eHealth.IK.Konfiguracija
{
    public interface IKonfiguracijaRecepti
    {
        string UrlPoizvedbe { get; set; }
        string UrlPredpis { get; set; }
        string UrlIzdaja { get; set; }
        string UrlSporocila { get; set; }
        bool OmogociPreklicPodpisa { get; set; }
    }
}
