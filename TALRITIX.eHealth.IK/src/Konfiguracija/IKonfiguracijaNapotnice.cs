/*
 * Holds the referral service URL, an API key, a visualization switch, a provider index string and
 * an integer web-services version.
 */
namespace TALRITIX.eHealth.IK.Konfiguracija
{
    public interface IKonfiguracijaNapotnice
    {
        string UrlNapotnice {get;set;}
        string ApiKey {get;set;}
        bool NovaVizualizacija { get; set; }

        string HealthcareProviderSpecificIndex { get; set; }
        int WebServicesVersion { get; set; }
    }
}
