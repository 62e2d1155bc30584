/*
 * Wraps the generated dispense web service proxy held in ws, so callers use it through
 * IDispenseService. Each operation writes an Info log line, logs the CDA payload at Debug level
 * where there is one, and passes the request on unchanged. The constructor points the proxy at
 * UrlIzdaja from the current IKConfig and subscribes to configuration changes, so a later change
 * to that URL redirects the same proxy; Dispose removes the subscription. When
 * CasovnaDiagnostikaSpecified and CasovnaDiagnostika are both true, the prepare and
 * signed-dispense calls are timed with one shared Stopwatch.
 */
using System;
using TALRITIX.eHealth.IK.Konfiguracija;
using System.Reflection;
using System.Diagnostics;

namespace TALRITIX.eHealth.IK
{
    public class DispenseServiceAdapter : BaseServiceAdapter<DispenseService.dispenseService>, IDispenseService, Services.ISecurityHeader<Services.SecurityToken>, IDisposable
    {
        private static readonly log4net.ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Shared by the timed operations; each one resets it before starting, so the logged figure
        /// covers only its own remote call.
        /// </summary>
        private readonly Stopwatch stopwatch;

        public DispenseServiceAdapter()
        {
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Reads IKConfig.Konfiguracija.KonfiguracijaRecepti at construction, so that
            // configuration must already be loaded; a null KonfiguracijaRecepti throws here.
            ws = new DispenseService.dispenseService() { Url = IKConfig.Konfiguracija.KonfiguracijaRecepti.UrlIzdaja, UserAgent = string.Format("IK/{0}", version) };

            stopwatch = new Stopwatch();

            // handle config changes
            IKConfig.OnConfigurationChanged += new IKConfig.ConfigurationChanged(OnConfigurationChanged);
        }

        public string nextDispenseId(string nextIdRequestElement)
        {
            Log.Info("Calling EER WS operation...");
            Log.Info("Requesting IDs for " + nextIdRequestElement + " dispense document(s).");

            // The argument is logged and forwarded as a string, with no parsing or range check
            // here.
            return ws.nextDispenseId(nextIdRequestElement);
        }

        public CDAWrapper prepareDispenseOperation(string prepareDispenseRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Debug("CDA document: " + prepareDispenseRequest);

            // Timing runs only when the flag is both specified and true; an unspecified flag
            // counts as off.
            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Reset();
                stopwatch.Start();
            }

            var prepareDispenseResponse = ws.prepareDispenseOperation(prepareDispenseRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Stop();
                // F1 keeps one decimal place, e.g. 1234.567 ms is logged as 1234.6 ms, with the
                // separator set by the current culture.
                Log.Info($"Trajanje priprave izdaje zdravil na EER: {stopwatch.Elapsed.TotalMilliseconds.ToString("F1")} ms.");
            }

            return prepareDispenseResponse;
        }

        public string dispenseWithSignatureOperation(DocWithSignatureParamsType dispenseWithSignatureRequest)
        {
            Log.Info("Calling EER WS operation...");
            // The request must not be null: reading cdaDocument for this log line would throw
            // before the service is called.
            Log.Debug("CDA document: " + dispenseWithSignatureRequest.cdaDocument);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Reset();
                stopwatch.Start();
            }

            var dispenseWithSignatureResponse = ws.dispenseWithSignatureOperation(dispenseWithSignatureRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Stop();
                Log.Info($"Trajanje izdaje zdravil s podpisom na EER: {stopwatch.Elapsed.TotalMilliseconds.ToString("F1")} ms.");
            }

            return dispenseWithSignatureResponse;
        }

        public string cancelDispenseOperation(DocWithSignatureParamsType dispenseWithSignatureRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Debug("CDA document: " + dispenseWithSignatureRequest.cdaDocument);

            return ws.cancelDispenseOperation(dispenseWithSignatureRequest);
        }

        public void Dispose()
        {
            // A new delegate instance still removes the handler added in the constructor, because
            // delegate equality compares target and method. Without this, the static event keeps a
            // reference to the adapter and keeps changing its URL.
            IKConfig.OnConfigurationChanged -= new IKConfig.ConfigurationChanged(OnConfigurationChanged);
        }

        private void OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            // A null configuration, a missing KonfiguracijaRecepti or an empty UrlIzdaja leaves
            // the current URL unchanged instead of clearing it.
            if (konfiguracija != null && konfiguracija.KonfiguracijaRecepti != null && !string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlIzdaja))
            {
                this.ws.Url = konfiguracija.KonfiguracijaRecepti.UrlIzdaja;
            }
        }

        public Services.SecurityToken SecurityTokenHeader
        {
            get
            {
                // Returns whatever header the proxy currently holds; values assigned through this
                // property are discarded.
                return ws.SecurityTokenHeader;
            }
            set
            {
                //Obnovljen token je setiran v ws, vendar tokena ne potrebujemo
            }
        }
    }
}
