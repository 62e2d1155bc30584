/*
 * Keeps the URLs of the transformation service and its version endpoint in static properties.
 * Initialize fills them from the production eRecepti deployment and subscribes to IKConfig
 * configuration changes. Each later change recomputes both URLs, either by rewriting the
 * configured query service URL or by picking the test or production deployment from the security
 * scheme URL. Initialize must run before the URLs are read, otherwise they stay null.
 */
using TALRITIX.eHealth.IK.Konfiguracija;
using log4net;
using System.Reflection;

namespace TALRITIX.eHealth.IK.Transform
{
    /// <summary>
    /// Implements simple configuration class for transform service
    /// </summary>
    class TransformConfiguration
    {
        /// <summary>
        /// Replaces the "/queryService" segment when the URL is derived from the configured query
        /// service address.
        /// </summary>
        public const string TransformationPath = "/trans";

        public static string TransformationUrl { get; private set; }

        public const string TransformationVersionPath = "/transversion";

        public static string TransformationVersionUrl { get; private set; }

        /// <summary>
        /// Set only by Initialize, so configuration changes never alter it.
        /// </summary>
        public static string TransformationVersion { get; private set; }

        private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes transform configuration
        /// </summary>
        public static void Initialize()
        {

            TALRITIX.eHealth.IK.Model.AppEnvironment currentAppEnvironment = new TALRITIX.eHealth.IK.Model.AppEnvironment {
                Application = TALRITIX.eHealth.IK.Model.Application.ERecepti,
                Environment = TALRITIX.eHealth.IK.Model.Environment.Production
            };

            TransformationVersion = "1.21";
            TransformationUrl = IKConfig.Deployments[currentAppEnvironment] + "trans";
            TransformationVersionUrl = IKConfig.Deployments[currentAppEnvironment] + "transversion";
            // Subscribed after the defaults are set, so a later configuration change overrides
            // them.
            IKConfig.OnConfigurationChanged += IKConfig_OnConfigurationChanged;
        }

        private static void IKConfig_OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            Log.Info("Configuring transformation service URL...");

            // The query service URL takes precedence over the security scheme URL. If
            // konfiguracija is null or neither URL is present, both URLs keep their previous
            // values.
            if (konfiguracija != null && konfiguracija.KonfiguracijaRecepti != null && !string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe))
            {
                // The lazy .*? matches nothing, so only the "/queryService" text is replaced,
                // ignoring case, and anything after it is kept. For example,
                // ".../ePrescription-ws/queryService" becomes ".../ePrescription-ws/trans".
                TransformationUrl = System.Text.RegularExpressions.Regex.Replace(konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe, @"\/queryService.*?", TransformationPath, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                TransformationVersionUrl = System.Text.RegularExpressions.Regex.Replace(konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe, @"\/queryService.*?", TransformationVersionPath, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            else if (konfiguracija != null && !string.IsNullOrEmpty(konfiguracija.UrlVarnostnaShema))
            {
                // A security scheme URL on the test host selects the test deployment; any other
                // host falls back to production.
                if (konfiguracija.UrlVarnostnaShema.Contains("services-test.health.example"))
                {
                    TALRITIX.eHealth.IK.Model.AppEnvironment currentAppEnvironment = new TALRITIX.eHealth.IK.Model.AppEnvironment
                    {
                        Application = TALRITIX.eHealth.IK.Model.Application.ERecepti,
                        Environment = TALRITIX.eHealth.IK.Model.Environment.Test
                    };

                    TransformationUrl = IKConfig.Deployments[currentAppEnvironment] + "trans";
                    TransformationVersionUrl = IKConfig.Deployments[currentAppEnvironment] + "transversion";

                }
                else
                {
                    TALRITIX.eHealth.IK.Model.AppEnvironment currentAppEnvironment = new TALRITIX.eHealth.IK.Model.AppEnvironment
                    {
                        Application = TALRITIX.eHealth.IK.Model.Application.ERecepti,
                        Environment = TALRITIX.eHealth.IK.Model.Environment.Production
                    };

                    TransformationUrl = IKConfig.Deployments[currentAppEnvironment] + "trans";
                    TransformationVersionUrl = IKConfig.Deployments[currentAppEnvironment] + "transversion";
                }

                Log.Info("Transformation service URL set to: " + TransformationUrl);
                Log.Info("TransformationVersion service URL set to: " + TransformationVersionUrl);
            }
        }
    }
}
