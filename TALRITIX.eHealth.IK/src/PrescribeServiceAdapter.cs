/*
 * Wraps the prescribeService web service proxy and forwards its four prescription operations,
 * logging each request. Prepare and prescribe-with-signature calls are timed only when
 * CasovnaDiagnostika is both specified and true. The endpoint URL comes from configuration at
 * construction. A handler on IKConfig.OnConfigurationChanged keeps it updated until Dispose
 * removes that handler.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using log4net;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.PrescribeService;
using TALRITIX.eHealth.IK.Services;

namespace TALRITIX.eHealth.IK
{
    public class PrescribeServiceAdapter : BaseServiceAdapter<prescribeService>, IPrescribeService, ISecurityHeader<SecurityToken>, IDisposable
    {
        /// <summary>
        /// Creating this logger runs Logger.GetLogger, which configures log4net on first use.
        /// </summary>
        private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// One stopwatch per adapter, reset and restarted before each timed call.
        /// </summary>
        private readonly Stopwatch stopwatch;

        public PrescribeServiceAdapter()
        {
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.ws = new prescribeService
                      {
                          Url = IKConfig.Konfiguracija.KonfiguracijaRecepti.UrlPredpis,
                          UserAgent = String.Format("IK/{0}", version)
                      };
            stopwatch = new Stopwatch();

            // The static event keeps a reference to this instance until Dispose is called.
            IKConfig.OnConfigurationChanged += OnConfigurationChanged;
        }

        public CDAWrapper preparePrescriptionOperation(string preparePrescriptionRequest)
        {
            Log.Info("Calling EER WS operation...");
            // Writes the full request document at Debug level.
            Log.Debug("CDA document: " + preparePrescriptionRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Reset();
                stopwatch.Start();
            }

            // If the call throws, the stopwatch is left running and no duration is logged. The
            // next timed call resets it.
            CDAWrapper result = this.ws.preparePrescriptionOperation(preparePrescriptionRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Stop();
                // The "F1" format rounds to one decimal, so 1234.56 is written as "1234.6" using
                // the current culture's separator.
                Log.Info("Trajanje priprave paketa receptov na EER: " + stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
            }

            return result;
        }

        public string prescribeWithSignatureOperation(DocWithSignatureParamsType prescribeWithSignatureRequest)
        {
            Log.Info("Calling EER WS operation...");
            // A null request throws here before the service is called.
            Log.Debug("CDA document: " + prescribeWithSignatureRequest.cdaDocument);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Reset();
                stopwatch.Start();
            }

            string result = this.ws.prescribeWithSignatureOperation(prescribeWithSignatureRequest);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                stopwatch.Stop();
                Log.Info("Trajanje oddaje paketa receptov s podpisom na EER: " + stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
            }

            return result;
        }

        /// <summary>
        /// Unlike prepare and prescribe, cancel and reject are never timed.
        /// </summary>
        public string cancelPrescriptionOperation(DocWithSignatureParamsType cancelPrescriptionRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Debug("CDA document: " + cancelPrescriptionRequest.cdaDocument);

            return this.ws.cancelPrescriptionOperation(cancelPrescriptionRequest);
        }

        public string rejectPrescriptionOperation(DocWithSignatureParamsType rejectPrescriptionRequest)
        {
            Log.Info("Calling EER WS operation...");
            Log.Debug("CDA document: " + rejectPrescriptionRequest.cdaDocument);

            return this.ws.rejectPrescriptionOperation(rejectPrescriptionRequest);
        }

        public void Dispose()
        {
            // Detaches the handler, so later configuration changes no longer update ws.Url.
            IKConfig.OnConfigurationChanged -= OnConfigurationChanged;
        }

        private void OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            // A null configuration, a missing KonfiguracijaRecepti section or an empty URL leaves
            // the current endpoint unchanged.
            if (konfiguracija != null && konfiguracija.KonfiguracijaRecepti != null && !string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlPredpis))
            {
                this.ws.Url = konfiguracija.KonfiguracijaRecepti.UrlPredpis;
            }
        }

        public SecurityToken SecurityTokenHeader
        {
            get
            {
                return this.ws.SecurityTokenHeader;
            }
            // Assigned values are discarded. The getter always reads the header from the proxy.
            set
            {
            }
        }
    }
}
