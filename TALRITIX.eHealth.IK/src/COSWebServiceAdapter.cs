/*
 * Wraps generated SOAP clients so that every call reaches the client through one accessor that
 * tracks idle time, and exposes a referral and appointment service as string-in, string-out
 * methods. BaseServiceAdapter keeps the client in _ws. Every read of ws checks
 * ConnectionStopwatch, which is not an instance member, so all adapters share it. If more than 75
 * seconds passed since the previous read, the pooled HTTP connections for the client's URL are
 * closed before the client is handed out. InitConnection loads a certificate, cookies and a
 * timeout onto that client. COSServiceAdapter builds the client from configuration, follows URL
 * changes until Dispose, and passes each operation's result through ConvertToUtf8.
 */
using System;
using System.Diagnostics;
using System.Text;
using static TALRITIX.eHealth.IK.Helpers.Execution;

using log4net;

namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// T is the generated proxy type. A subclass must assign ws before other members read it,
    /// because only the two connection helpers check _ws for null.
    /// </summary>
    public class BaseServiceAdapter<T> where T : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private static readonly ILog Log = Logger.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Backing client. Reading _ws directly skips the idle check, so the helpers below use it
        /// to avoid re-entering the getter.
        /// </summary>
        protected T _ws;

        protected T ws
        {
            get
            {
                // The idle check runs only while the stopwatch is running. When it is stopped, the
                // getter returns the client without any check.
                if (ConnectionStopwatch.IsRunning)
                {
                    Log.Debug("TIMEOUT TEST ElapsedMS = " + ConnectionStopwatch.ElapsedMilliseconds.ToString());
                    // Example: reads at 0 s and at 80 s give 80000 ms, which is over 75000, so
                    // connections are closed before the client is returned. A gap of exactly 75000
                    // ms does not trigger this. The stopwatch is restarted either way, so the
                    // limit measures the gap since the last read, not the time since creation.
                    if (ConnectionStopwatch.ElapsedMilliseconds > 75000)
                    {
                        CloseUnderlyingConnections();
                        RestartConnectionStopwatch();
                    }
                    RestartConnectionStopwatch();
                }
                return _ws;
            }
            set
            {
                _ws = value;

                // Assigning a new client restarts a running stopwatch so that idle time built up
                // before the assignment is not counted. A stopped stopwatch stays stopped.
                if (ConnectionStopwatch.IsRunning)
                {
                   RestartConnectionStopwatch();
                }


            }
        }

        protected void RestartConnectionStopwatch()
        {
            Log.Debug("TIMEOUT TEST Resetting stopwatch...");
            // Reset stops and zeroes the stopwatch. It is started again only when a client exists,
            // so while _ws is null the getter's idle check stays off.
            ConnectionStopwatch.Reset();

            if (_ws != null)
            {
                Log.Debug("TIMEOUT TEST Restarting stopwatch...");
                ConnectionStopwatch.Start();

            }
        }
        
        protected void CloseUnderlyingConnections()
        {
            Log.Debug("TIMEOUT TEST Closing underlying connections...");
            // With no client there is nothing to close, and the method only logs.
            if (_ws != null)
            {

                Log.Debug("TIMEOUT TEST Searching service point...");
                // new Uri throws if Url is null or malformed. That exception is not caught here
                // and reaches the code that read ws.
                System.Net.ServicePoint sp = System.Net.ServicePointManager.FindServicePoint(new Uri(_ws.Url));
                if (sp != null)
                {
                    Log.Debug("TIMEOUT  TEST Service point found, do it...");
                    // Closes only the connections in this client's connection group on that
                    // service point.
                    sp.CloseConnectionGroup(_ws.ConnectionGroupName);

                    Log.Debug("TIMEOUT TEST Service point found, do it all...");
                    try
                    {
                        // The non-public ReleaseAllConnectionGroups is looked up by reflection to
                        // drop every group on the service point. If the lookup finds nothing, m is
                        // null and Invoke throws. That failure, like any failure thrown by the
                        // call itself, is logged and swallowed, so the client is still returned.
                        Type t = sp.GetType();
                        System.Reflection.MethodInfo m =
                            t.GetMethod("ReleaseAllConnectionGroups",
                                        System.Reflection.BindingFlags.Instance |
                                        System.Reflection.BindingFlags.NonPublic);
                        m.Invoke(sp, null);
                    }
                    catch
                    {
                        Log.Error("TIMEOUT TEST Service point found, do it all...failed!");
                    }


                    Log.Debug("TIMEOUT TEST Service point found, do it...done");
                }
            }
        }

        public void InitConnection(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, System.Net.CookieContainer cookieContainer)
        {
            // Clear then Add leaves exactly one client certificate, replacing any from an earlier
            // call. Each ws read in this method also runs the idle check.
            ws.ClientCertificates.Clear();
            ws.ClientCertificates.Add(certificate);
            ws.CookieContainer = cookieContainer;

            // The setting is in seconds. Example: 30 gives 30000 ms, which is inside the open
            // range, so Timeout becomes 30000. A setting of 5 gives 5000 and 300 gives 300000;
            // both fall outside the range, so the client keeps the Timeout it already had.
            int timeout = Konfiguracija.IKConfig.Konfiguracija.CakajNaSpletnoStoritev * 1000;

            if (timeout > 5000 && timeout < 300000)
            {
                ws.Timeout = timeout;
            }
        }
    }
    
    /// <summary>
    /// Each operation logs its request, forwards the same arguments to the generated client, and
    /// returns the client's string through ConvertToUtf8. It implements ICOSWebService and the
    /// security-header interface.
    /// </summary>
    public class COSServiceAdapter : BaseServiceAdapter<COSWebService.CosWebServicePublic>, ICOSWebService, Services.ISecurityHeader<Services.eNarocanje.SecurityToken>, IDisposable
    {
        private static readonly ILog Log = Logger.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Stopwatch stopwatch;

        public COSServiceAdapter()
        {
            string v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Assigning through the ws property restarts the shared stopwatch if it is already
            // running.
            this.ws = new COSWebService.CosWebServicePublic();
            this.ws.Url = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.UrlNapotnice;
            this.ws.UserAgent = String.Format("IK/{0}", v);

            stopwatch = new Stopwatch();

            // The handler is attached to an event reached through the type, so the event holds
            // this adapter until Dispose removes it.
            Konfiguracija.IKConfig.OnConfigurationChanged += OnConfigurationChanged;
        }

        public void Dispose()
        {
            // Dispose only unsubscribes. It does not close the client or its pooled connections.
            Konfiguracija.IKConfig.OnConfigurationChanged -= OnConfigurationChanged;
        }

        private void OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            // A null configuration, a missing section or an empty URL leaves the current URL in
            // place.
            if (konfiguracija != null && konfiguracija.KonfiguracijaNapotnice != null && !String.IsNullOrEmpty(konfiguracija.KonfiguracijaNapotnice.UrlNapotnice))
            {
                ws.Url = konfiguracija.KonfiguracijaNapotnice.UrlNapotnice;
            }
        }
        #region ISecurityHeader<SecurityToken> Members

        public Services.eNarocanje.SecurityToken SecurityTokenHeader
        {
            get
            {
                return this.ws.SecurityTokenHeader;
            }
            // The setter discards the value. The header is read from, and kept on, the client
            // object.
            set
            {
            }
        }

        #endregion

        #region ICOSWebService Members

        /// <summary>
        /// Every operation below follows the same path: log the request at Debug, read ws (which
        /// runs the idle check), call the client operation of the same name with the same
        /// arguments, and convert the returned string.
        /// </summary>
        public string GetFreeSlotForProcedure(int version, string request)
        {
            Log.Debug(request);
            var getFreeSlotForProcedureResult = this.ws.GetFreeSlotForProcedure(version, request);

            return ConvertToUtf8(getFreeSlotForProcedureResult);
        }

        public string GetPrereservationForProcedure(int version, string request)
        {
            Log.Debug(request);
            var getPrereservationForProcedureResult = this.ws.GetPrereservationForProcedure(version, request);

            return ConvertToUtf8(getPrereservationForProcedureResult);
        }

        public string BookReservation(int version, string request)
        {
            Log.Debug(request);
            var bookReservationResult = this.ws.BookReservation(version, request);

            return ConvertToUtf8(bookReservationResult);
        }

        public string CancelReservation(int version, string request)
        {
            Log.Debug(request);
            var cancelReservationResult = this.ws.CancelReservation(version, request);

            return ConvertToUtf8(cancelReservationResult);
        }

        public string GetAppointmentsForPatient(int version, string request)
        {
            Log.Debug(request);
            var getAppointmentsForPatientResult = this.ws.GetAppointmentsForPatient(version, request);

            return ConvertToUtf8(getAppointmentsForPatientResult);
        }

        /// <summary>
        /// The referral document and the request are logged separately. referralXml comes back
        /// through the out parameter unchanged; only the returned string goes through
        /// ConvertToUtf8.
        /// </summary>
        public string CreateReferral(int version, string referral, string request, out string referralXml)
        {
            Log.Debug("Creating referral document: " + referral);
            Log.Debug("Create referral request: " + request);

            var createReferralResult = this.ws.CreateReferral(version, referral, request, out referralXml);

            return ConvertToUtf8(createReferralResult);
        }

        public string UpdateReferral(int version, string referral, string request, out string referralXml)
        {
            Log.Debug("Updating referral document: " + referral);
            Log.Debug("Update referral request: " + request);

            var updateReferralResult = this.ws.UpdateReferral(version, referral, request, out referralXml);

            return ConvertToUtf8(updateReferralResult);
        }

        public string UpdateReferralWithSign(int version, string referral, string request, out string referralXml)
        {
            Log.Debug("Updating referral document: " + referral);
            Log.Debug("Update referral with sign request: " + request);

            var updateReferralWithSignResult = this.ws.UpdateReferralWithSign(version, referral, request, out referralXml);

            return ConvertToUtf8(updateReferralWithSignResult);
        }

        /// <summary>
        /// Only the request string is logged. The signed document bytes are passed to the client as
        /// they are.
        /// </summary>
        public string SignDocument(int version, byte[] signedDocument, string request)
        {
            Log.Debug(request);
            var signDocumentResult = this.ws.SignDocument(version, signedDocument, request);

            return ConvertToUtf8(signDocumentResult);
        }

        public string CancelReferral(int version, string request)
        {
            Log.Debug(request);

            var cancelReferralResult = this.ws.CancelReferral(version, request);

            return ConvertToUtf8(cancelReferralResult);
        }

        public string CancelReferralWithSign(int version, string request, out string referralXml)
        {
            Log.Debug(request);

            var cancelReferralWithSignResult = this.ws.CancelReferralWithSign(version, request, out referralXml);

            return ConvertToUtf8(cancelReferralWithSignResult);
        }

        public string AppointmentCreatedForReferral(int version, string request)
        {
            Log.Debug(request);
            var appointmentCreatedForReferralResult = this.ws.AppointmentCreatedForReferral(version, request);

            return ConvertToUtf8(appointmentCreatedForReferralResult);
        }

        public string AppointmentRescheduled(int version, string request)
        {
            Log.Debug(request);
            var appointmentRescheduledResult = this.ws.AppointmentRescheduled(version, request);

            return ConvertToUtf8(appointmentRescheduledResult);
        }

        public string CancelAppointmentForReferral(int version, string request)
        {
            Log.Debug(request);

            var cancelAppointmentForReferralResult = this.ws.CancelAppointmentForReferral(version, request);

            return ConvertToUtf8(cancelAppointmentForReferralResult);
        }

        public string GetAppointment(int version, string request)
        {
            Log.Debug(request);

            var getAppointmentResult = this.ws.GetAppointment(version, request);

            return ConvertToUtf8(getAppointmentResult);
        }

        public string PatientAdmittedForReferral(int version, string request)
        {
            Log.Debug(request);
            var patientAdmittedForReferralResult = this.ws.PatientAdmittedForReferral(version, request);

            return ConvertToUtf8(patientAdmittedForReferralResult);
        }

        public string CancelAdmissionForReferral(int version, string request)
        {
            Log.Debug(request);

            var cancelAdmissionForReferralResult = this.ws.CancelAdmissionForReferral(version, request);

            return ConvertToUtf8(cancelAdmissionForReferralResult);
        }

        public string ReferralUsed(int version, string request)
        {
            Log.Debug(request);
            var referralUsedRsult = this.ws.ReferralUsed(version, request);

            return ConvertToUtf8(referralUsedRsult);
        }

        public string CancelReferralUsage(int version, string request)
        {
            Log.Debug(request);

            var cancelReferralUsageResult = this.ws.CancelReferralUsage(version, request);

            return ConvertToUtf8(cancelReferralUsageResult);
        }

        public string CreateReferralAttachment(int version, string request)
        {
            Log.Debug(request);
            var createReferralAttachmentResult = this.ws.CreateReferralAttachment(version, request);

          return ConvertToUtf8(createReferralAttachmentResult);
        }

        public string GetReferralAttachmentList(int version, string request)
        {
            Log.Debug(request);

            var getReferralAttachmentListResult = this.ws.GetReferralAttachmentList(version, request);

            return ConvertToUtf8(getReferralAttachmentListResult);
        }

        public string GetReferralAttachment(int version, string request)
        {
            Log.Debug(request);
            var getReferralAttachmentResult = this.ws.GetReferralAttachment(version, request);

            return ConvertToUtf8(getReferralAttachmentResult);
        }

        public string UpdateReferralAttachment(int version, string request)
        {
            Log.Debug(request);
            var updateReferralAttachmentResult = this.ws.UpdateReferralAttachment(version, request);

            return ConvertToUtf8(updateReferralAttachmentResult);
        }

        public string DeleteReferralAttachment(int version, string request)
        {
            Log.Debug(request);
            var deleteReferralAttachmentResult = this.ws.DeleteReferralAttachment(version, request);

            return ConvertToUtf8(deleteReferralAttachmentResult);
        }

        public string GetReferral(int version, string request, out string referralXml)
        {
            Log.Debug(request);

            var getReferralResult = this.ws.GetReferral(version, request, out referralXml);

            return ConvertToUtf8(getReferralResult);

        }

        public string GetReferralList(int version, string request)
        {
            Log.Debug(request);

            var getReferralListResult = this.ws.GetReferralList(version, request);

            return ConvertToUtf8(getReferralListResult);
        }

        public string GetGuidelineForProcedure(int version, string request)
        {
            Log.Debug(request);

            var getGuidelineForProcedureResult = this.ws.GetGuidelineForProcedure(version, request);

            return ConvertToUtf8(getGuidelineForProcedureResult);
        }

        /// <summary>
        /// Returns an empty string without logging, reading ws or calling the service, so it never
        /// touches the network or the idle check.
        /// </summary>
        public string PingTest(int version, string request)
        {
            return String.Empty;
        }

        public string GetReferralPdf(int version, string request)
        {
            Log.Debug(request);
            var getReferralPdfResult = this.ws.GetReferralPdf(version, request);

            return ConvertToUtf8(getReferralPdfResult);
        }

        public string UpdateReferralValidity(int version, string request)
        {
            Log.Debug(request);

            var updateReferralValidityResult = this.ws.UpdateReferralValidity(version, request);

            return ConvertToUtf8(updateReferralValidityResult);
        }

        #region Crossborder

        /// <summary>
        /// This operation takes no version argument; the request goes to the client as it is.
        /// </summary>
        public string SubmitCrossborderSlot(string request)
        {
            Log.Debug(request);
            var submitCrossborderSlotResult = this.ws.SubmitCrossborderSlot(request);

            return ConvertToUtf8(submitCrossborderSlotResult);
        }

        #endregion

        #endregion        

        /// <summary>
        /// Encodes the text to UTF-8 bytes and reads them back with a StreamReader, whose default
        /// encoding is UTF-8, so well-formed text comes back the same. Unpaired surrogates become
        /// U+FFFD. A leading U+FEFF is taken as a byte order mark and dropped. A null result makes
        /// GetBytes throw ArgumentNullException.
        /// </summary>
        private string ConvertToUtf8(string result)
        {
            System.IO.Stream s = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(result));
            System.IO.StreamReader r = new System.IO.StreamReader(s);
            result = r.ReadToEnd();
            r.Close();

            return result;
        }
    }
}
