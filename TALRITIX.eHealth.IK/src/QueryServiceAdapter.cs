/*
 * Wraps the generated query web service proxy held in ws, so callers use it through IQueryService.
 * Each query logs its request text at Info level before forwarding it unchanged, and results come
 * back exactly as the proxy returns them. The constructor points the proxy at UrlPoizvedbe from
 * the current IKConfig and subscribes to configuration changes, which later redirect the same
 * proxy; Dispose removes that subscription. Only customQuery and customQueryExtended are timed,
 * with one shared Stopwatch and only when both CasovnaDiagnostikaSpecified and CasovnaDiagnostika
 * are true.
 */
using System;
using TALRITIX.eHealth.IK.Konfiguracija;
using System.Reflection;
using System.Diagnostics;

namespace TALRITIX.eHealth.IK
{
    public class QueryServiceAdapter : BaseServiceAdapter<QueryService.queryService>, IQueryService, Services.ISecurityHeader<Services.SecurityToken>, IDisposable
    {
        private static readonly log4net.ILog Log = Logger.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Shared by both timed queries; each resets it before starting, so a logged duration
        /// covers only its own call.
        /// </summary>
        private readonly Stopwatch stopwatch;

        public QueryServiceAdapter()
        {
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // KonfiguracijaRecepti must be loaded before construction; a null value throws here.
            ws = new QueryService.queryService() { Url = IKConfig.Konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe, UserAgent = string.Format("IK/{0}", version) };

            stopwatch = new Stopwatch();

            // handle config changes
            IKConfig.OnConfigurationChanged += new IKConfig.ConfigurationChanged(OnConfigurationChanged);
        }

        public string customQuery(string queryRequest)
        {
            Log.Info("Calling EER WS operation...");
            // Unlike the dispense adapter, the full request is logged at Info rather than Debug
            // level.
            Log.Info("Query request: " + queryRequest);

            // An unspecified flag counts as off, so no timing happens unless both properties are
            // true.
            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Reset();
                stopwatch.Start();
            }

            string queryResponse = ws.customQuery(queryRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Stop();
                // F1 rounds to one decimal place, e.g. 87.04 ms is logged as 87.0 ms.
                Log.Info($"Trajanje poizvedbe na EER: {stopwatch.Elapsed.TotalMilliseconds.ToString("F1")} ms.");
            }

            return queryResponse;
        }

        public string customQueryExtended(string queryRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Info("Query request: " + queryRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Reset();
                stopwatch.Start();
            }

            // Same timing and log text as customQuery, so the two queries cannot be told apart
            // from the duration line alone.
            string queryResponse = ws.customQueryExtended(queryRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Stop();
                Log.Info($"Trajanje poizvedbe na EER: {stopwatch.Elapsed.TotalMilliseconds.ToString("F1")} ms.");
            }

            return queryResponse;
        }

        public QueryService.PrescriptionInfo queryDispenseById(string queryRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Info("Query request: " + queryRequest);

            // The lookup queries below are forwarded without timing; each returns the proxy's
            // PrescriptionInfo as is.
            return ws.queryDispenseById(queryRequest);
        }

        public QueryService.PrescriptionInfo queryDispenseByItemId(string queryRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Info("Query request: " + queryRequest);

            return ws.queryDispenseByItemId(queryRequest);
        }

        public QueryService.PrescriptionInfo queryPrescriptionByGeneratedId(string queryRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Info("Query request: " + queryRequest);

            return ws.queryPrescriptionByGeneratedId(queryRequest);
        }

        public QueryService.PrescriptionInfo queryPrescriptionById(string queryRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Info("Query request: " + queryRequest);

            return ws.queryPrescriptionById(queryRequest);
        }

        public QueryService.PrescriptionInfo queryPrescriptionByItemId(string queryRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Info("Query request: " + queryRequest);

            return ws.queryPrescriptionByItemId(queryRequest);
        }

        public string ping()
        {
            Log.Info("Calling EER WS operation...");

            // Logs only the generic line, since there is no request to record.
            return ws.ping();
        }

        public void Dispose()
        {
            // A new delegate instance still matches the one added in the constructor, because
            // delegate equality compares target and method. Without this, the static event keeps a
            // reference to the adapter after disposal.
            IKConfig.OnConfigurationChanged -= new IKConfig.ConfigurationChanged(OnConfigurationChanged);
        }

        private void OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            // A null configuration, a missing KonfiguracijaRecepti or an empty UrlPoizvedbe keeps
            // the current URL rather than clearing it.
            if (konfiguracija != null && konfiguracija.KonfiguracijaRecepti != null && !string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe))
            {
                this.ws.Url = konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe;
            }
        }

        public Services.SecurityToken SecurityTokenHeader
        {
            get
            {
                // Returns the proxy's current header; the setter ignores any value assigned
                // through this adapter.
                return ws.SecurityTokenHeader;
            }
            set
            {
                //Obnovljen token je setiran v ws, vendar tokena ne potrebujemo
            }
        }
    }
}
