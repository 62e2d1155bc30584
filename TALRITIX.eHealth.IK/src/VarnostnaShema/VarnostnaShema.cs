/*
 * Gets a SAML security token for a user by posting a WS-Trust issue request over
 * client-certificate TLS to a configured STS URL. It then verifies the token's XML signature and
 * caches the identity, roles and institution IDs read from the token's assertion. Static state is
 * set up in the static constructor and refreshed on each configuration change event: the STS URL,
 * the bundled verification certificates, the announcement service proxy and a process-wide TLS
 * validation callback. After Authenticate succeeds, the getters return cached values; when remote
 * work is enabled and the process runs remotely, an empty cache is filled from an operations proxy
 * instead. Logout clears the cache, closes the connection group and raises OnAuthenticated with
 * nulls, while the announcement methods fetch and submit signed user messages through the shared
 * proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using log4net;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.IKServer;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.MessagesService;
using TALRITIX.eHealth.IK.Properties;

namespace TALRITIX.eHealth.IK.VarnostnaShema
{
    /// <summary>
    /// Avtentikacija uporabnika pri varnostni shemi (VS STS).
    /// </summary>
    public class VarnostnaShema : IVarnostnaShema
    {
        /// <summary>
        /// Logging.
        /// </summary>
        private static readonly ILog Log = Logger.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Stores VS STS certificate.
        /// </summary>
        private static X509Certificate2 vsSTSCert;
        /// <summary>
        /// Second bundled STS certificate, tried only after both the server's TLS certificate and
        /// vsSTSCert have failed to verify the token; both are replaced together on each
        /// configuration change.
        /// </summary>
        private static X509Certificate2 vsSTSCert2020;
        /// <summary>
        /// Stores VS announcement service proxy.
        /// </summary>
        private static AnnouncementServiceService announcementServiceProxy;

        /// <summary>
        ///  Connection group name for ws requests towards user messages web service.
        /// </summary>
        private const string AnnouncementServiceConnectionGroupName = "conn_Announcements"; // mora biti različno za vsako potencialno izvajanje storitve
        
        /// <summary>
        /// Production URL
        /// </summary>
        public const string ProductionUrl = "sts.example";

        /// <summary>
        /// Test URL (old)
        /// </summary>
        public const string TestUrl = "sts-test.example";

        /// <summary>
        /// Test URL (project)
        /// </summary>
        public const string RazvojUrl = "sts-test.example";
        
        /// <summary>
        /// Stores VS STS base url.
        /// </summary>
        private static string vsSTSUrl;

        /// <summary>
        /// User roles (aka permissions).
        /// </summary>
        private List<string> userRoles;

        /// <summary>
        /// Users business premise id (aka BPI).
        /// </summary>
        private string userIdBPI;

        /// <summary>
        /// Users id from the selected smart card.
        /// </summary>
        private string userId;

        /// <summary>
        /// Users name from user certificate.
        /// </summary>
        private string userName;

        /// <summary>
        /// List of BPIs of institutions user has privileges to.
        /// </summary>
        public List<string> IDsBPI { get; private set; }

        /// <summary>
        /// Certificate object passed to Authenticate as pkCertificate; it is null after a
        /// Base64-only login or after Logout, and GetClientCertificate then rebuilds it on first
        /// use.
        /// </summary>
        private X509Certificate2 clientCertificate;
        /// <summary>
        /// Institution the user logged in for; its IdBPI decides which roles from the token are
        /// kept.
        /// </summary>
        private Institucija institucija;

        /// <summary>
        /// Source of the client certificate (URL and expiry date currently).
        /// </summary>
        public S35VirCertifikata VirCertifikata { get; private set; }

        /// <summary>
        /// SAML token's expiration date.
        /// </summary>
        private DateTime tokenExpirationDate;

        /// <summary>
        /// Read-only view of the token's NotOnOrAfter time; it is DateTime.MinValue after Logout,
        /// which IsSamlTokenValid treats as "ask the remote side" when remote work is on.
        /// </summary>
        public DateTime TokenExpirationDate => tokenExpirationDate;

        /// <summary>
        /// Event signature. The arguments are the token's SignatureValue as a SecureString, the
        /// response collection XML with that value replaced by a placeholder, the user's BPI, the
        /// login institution's BPI and the HTTP connection group. On logout every argument except
        /// the application is null.
        /// </summary>
        public delegate void Authenticated(Application application, System.Security.SecureString samlTokenSignature, string samlTokenWOSignature, string idBPI, string idBPIOrganization, string connectionGroupName);

        /// <summary>
        /// Raised when authenticated.
        /// </summary>
        public static event Authenticated OnAuthenticated;

        /// <summary>
        /// Application whose service address goes into the token request; it also chooses between
        /// the two remote operations proxy types in the getters.
        /// </summary>
        private Application application;

        /// <summary>
        /// HTTP connection group name for ws requests towards VS.
        /// </summary>
        public string ConnectionGroupName { get; private set; }

        /// <summary>
        /// A fresh container is created by each Authenticate and each Ping, so cookies the server
        /// sets during that call are held for later requests that reuse it.
        /// </summary>
        public CookieContainer CookieContainer { get; private set; }

        /// <summary>
        /// Base64 client certificate from the last successful login, or fetched from the remote
        /// side; null or empty means no login, which GetClientCertificate turns into a
        /// UserNotLoggedIn error.
        /// </summary>
        public string B64EncodedClientCert { get; private set; }

        /// <summary>
        /// Cached pharmacist flag; farmacevtSet separates "known false" from "not yet known", so
        /// the remote lookup in IsFarmacevt runs at most once per login.
        /// </summary>
        private bool farmacevt;
        private bool farmacevtSet;

        /// <summary>
        /// Assigning through this property also marks the value as known, so code that wants to
        /// forget the value must clear farmacevtSet after assigning, as Logout and role parsing do.
        /// </summary>
        private bool Farmacevt
        {
            get { return farmacevt; }
            set
            {
                farmacevt = value;
                farmacevtSet = true;
            }
        }
       
        /// <summary>
        /// Same cached-flag pattern as the pharmacist flag, for the nurse-administrator role in the
        /// login institution.
        /// </summary>
        private bool sestraAdministrator;
        private bool sestraAdministratorSet;
        private bool SestraAdministrator
        {
            get { return sestraAdministrator; }
            set
            {
                sestraAdministrator = value;
                sestraAdministratorSet = true;
            }
        }

        /// <summary>
        /// Runs once per application domain, before first use, so the service point defaults, the
        /// validation callback and the configuration subscription are each registered once.
        /// </summary>
        static VarnostnaShema()
        {
            // Pooled connections stay open for up to 4 hours idle (4 * 60 * 60 * 1000 = 14,400,000
            // ms); this default applies to service points created after this line.
            ServicePointManager.MaxServicePointIdleTime = 4 * 60 * 60 * 1000; // 4h
            // TCP keep-alive probes start after 3 minutes idle and repeat every 3 minutes (3 * 60
            // * 1000 = 180,000 ms for both values).
            ServicePointManager.SetTcpKeepAlive(true, 3 * 60 * 1000, 3 * 60 * 1000);

            // Global callback that runs for every HTTPS request in the process, not only those to
            // the STS. It returns false, so the connection is refused, when a chain element
            // reports a status other than NoError (with one exemption below) or when the platform
            // reports SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback += delegate (
                                                                            object s
                                                                            , X509Certificate certificate
                                                                            , X509Chain chain
                                                                            , SslPolicyErrors sslPolicyErrors)
                                                                        {
                                                                            // Reads certificate.Subject before any check, so the
                                                                            // callback relies on the platform passing a server
                                                                            // certificate.
                                                                            Log.Info($"Validating server certificate: {certificate.Subject}");
                                                                            // The two flags record that an untrusted chain root
                                                                            // matched one of two known subjects, so that root
                                                                            // can be installed when configuration allows; error
                                                                            // alone decides the return value.
                                                                            bool sigovCARootCertNotInstalled = false, goDaddyCARootCertNotInstalled = false, error = false;

                                                                            foreach (X509ChainElement c2 in chain.ChainElements)
                                                                            {
                                                                                Log.Info($"Chain element: {c2.Certificate.Subject}");
                                                                                // ChainElementStatus is empty for elements that
                                                                                // validated cleanly, so only problem elements are
                                                                                // examined.
                                                                                if (c2.ChainElementStatus != null && c2.ChainElementStatus.Length != 0)
                                                                                {
                                                                                    foreach (X509ChainStatus status in c2.ChainElementStatus)
                                                                                    {
                                                                                        Log.Info($"Chain element status: {status.StatusInformation}({status.Status.ToString()})");
                                                                                        // A root matching the first subject sets its flag
                                                                                        // here and then still reaches the else branch below,
                                                                                        // which sets error, so the current handshake fails
                                                                                        // even if the root is installed afterwards.
                                                                                        if (status.Status == X509ChainStatusFlags.UntrustedRoot && c2.Certificate.Subject.Contains("sigov")) { sigovCARootCertNotInstalled = true; }
                                                                                        // For an untrusted root whose subject contains both
                                                                                        // fragments, the else branch is skipped, so this
                                                                                        // element does not set error itself; any other
                                                                                        // non-NoError status on any element does.
                                                                                        // sslPolicyErrors is checked separately below.
                                                                                        if (status.Status == X509ChainStatusFlags.UntrustedRoot 
                                                                                            && c2.Certificate.Subject.Contains("Go Daddy") 
                                                                                            && c2.Certificate.Subject.Contains("G2")) { goDaddyCARootCertNotInstalled = true; }
                                                                                        else if (status.Status != X509ChainStatusFlags.NoError) { error = true; }
                                                                                    }
                                                                                }
                                                                            }

                                                                            // Any policy error reported by the platform fails
                                                                            // validation, regardless of the per-element checks
                                                                            // above.
                                                                            if (sslPolicyErrors != SslPolicyErrors.None)
                                                                            {
                                                                                Log.Warn($"SSL policy errors: {sslPolicyErrors.ToString()}");
                                                                                error = true;
                                                                            }

                                                                            // Root installation is enabled by configuration; a
                                                                            // failed install is logged and does not change the
                                                                            // validation result.
                                                                            if (sigovCARootCertNotInstalled && IKConfig.Konfiguracija.NamestiKorenskoPotrdilo)
                                                                            {
                                                                                try
                                                                                {
                                                                                    DigSigHelper.InstallSigovCaRootCertificate();
                                                                                }
                                                                                catch (Exception e)
                                                                                {
                                                                                    Log.Error($"Unable to install root certificate: {e.Message}");
                                                                                }
                                                                            }

                                                                            // Same opt-in install for the second root kind; this
                                                                            // runs on the thread doing the handshake, before the
                                                                            // callback returns.
                                                                            if (goDaddyCARootCertNotInstalled && IKConfig.Konfiguracija.NamestiKorenskoPotrdilo)
                                                                            {
                                                                                try
                                                                                {
                                                                                    DigSigHelper.InstallGoDaddyG2RootCertificates();
                                                                                }
                                                                                catch (Exception e)
                                                                                {
                                                                                    Log.Error($"Unable to install root certificate: {e.Message}");
                                                                                }
                                                                            }
                                                                            // True accepts the connection; the install attempts
                                                                            // above do not affect this value.
                                                                            return !error;
                                                                        };

            // One proxy is shared by all instances; its fixed connection group keeps announcement
            // traffic on its own pooled connections, which CloseUserMessagesConnections later
            // closes by that name.
            announcementServiceProxy = new AnnouncementServiceService();
            announcementServiceProxy.ConnectionGroupName = AnnouncementServiceConnectionGroupName;


            // Later configuration changes overwrite the default URL read on the next line and load
            // the bundled verification certificates. Until the first change event, vsSTSCert and
            // vsSTSCert2020 stay null, so only the server's TLS certificate can verify tokens.
            IKConfig.OnConfigurationChanged += new IKConfig.ConfigurationChanged(IKConfig_OnConfigurationChanged);
            vsSTSUrl = Settings.Default.IKLIB_VSSTSUrl;
        }

        /// <summary>
        /// Stores only the application; the identity fields stay null until Authenticate, so the
        /// getters return null or fall back to the remote proxy.
        /// </summary>
        public VarnostnaShema(Application application)
        {
            this.application = application;

        }


        /// <summary>
        /// Avtenticira uporabnika (zahteva varnostni žeton, prijavi uporabnika).
        /// </summary>
        /// <param name="b64EncodedClientCert">X509 digitalno potrdilo v Base64 obliki.</param>
        /// <returns></returns>
        public bool Authenticate(string b64EncodedClientCert, X509Certificate2 pkCertificate, S35VirCertifikata virCertifikata, Institucija institucija, Application application)
        {
            // Sends the issue request, rejects SOAP faults, verifies the token signature against
            // up to three certificates, and only then stores identity state and raises
            // OnAuthenticated. Every failure surfaces as an exception, so the method never returns
            // false.
            try
            {
                // Reads institucija.IdBPI, so a null institution fails here with a
                // NullReferenceException before any request is sent; the general catch logs it and
                // rethrows it.
                Log.Info($"Sending authentication request for organization {institucija.IdBPI} to VS {vsSTSUrl}");

                // Root installs for the certificate-object path run only when pkCertificate was
                // supplied and the matching configuration switch is on; install errors are logged
                // and login continues.
                if (pkCertificate != null && IKConfig.Konfiguracija.NamestiZZZSKorenskoPotrdilo)
                {
                    try
                    {
                        DigSigHelper.InstallZZZSCARootCertificates();
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Unable to install root certificate: {e.Message}");
                    }
                }

                // Same pattern for the second root set; the two installs are independent, so one
                // failing does not skip the other.
                if (pkCertificate != null && IKConfig.Konfiguracija.NamestiPOSTArCAKorenskoPotrdilo)
                {
                    try
                    {
                        DigSigHelper.InstallPOSTArCARootCertificates();
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Unable to install root certificate: {e.Message}");
                    }
                }

                GC.Collect();

                // A supplied certificate object takes precedence; otherwise the Base64 string is
                // decoded into a certificate that carries only the public part.
                X509Certificate2 cert = pkCertificate ?? new X509Certificate2(Convert.FromBase64String(b64EncodedClientCert));

                // The certificate is attached to the request's ClientCertificates, so the platform
                // offers it during the TLS handshake with the STS.
                var httpWebRequest = CreateAuthenticationRequest(vsSTSUrl, cert);

                // A connection group named after the certificate serial (serial 1A2B gives
                // "conn_1A2B") keeps connections opened with one client certificate from being
                // reused for another; Logout closes the same group.
                this.ConnectionGroupName = $"conn_{cert.SerialNumber}";
                // Both values are replaced before the request is sent, so a failed login still
                // leaves the new group name and an empty cookie container on the instance.
                this.CookieContainer = new CookieContainer();

                httpWebRequest.ConnectionGroupName = this.ConnectionGroupName;
                httpWebRequest.CookieContainer = this.CookieContainer;

                // The Debug lines only report the current pooling settings. The three assignments
                // after them set this endpoint's idle time and keep-alive to the same values as
                // the static defaults.
                if (httpWebRequest.ServicePoint != null)
                {
                    Uri uri = new Uri(vsSTSUrl);
                    Log.Debug($"URI = {uri.AbsoluteUri}");
                    // FindServicePoint returns the pooled service point for the URI, creating one
                    // if needed; only its hash code is logged, for comparison with the request's
                    // own service point on the next line.
                    var sp1 = ServicePointManager.FindServicePoint(uri);
                    if (sp1 != null) Log.Debug($"SP1.HC = {sp1.GetHashCode()}");
                    Log.Debug($"SP1.HC = {httpWebRequest.ServicePoint.GetHashCode()}");
                    Log.Debug($"SPM.MSPIT = {ServicePointManager.MaxServicePointIdleTime}");
                    Log.Debug($"SP.MIT = {httpWebRequest.ServicePoint.MaxIdleTime}");
                    Log.Debug($"SP.CLT = {httpWebRequest.ServicePoint.ConnectionLeaseTimeout}");
                    Log.Debug($"REQ.KA = {httpWebRequest.KeepAlive}");
                    Log.Debug($"SP.E1C = {httpWebRequest.ServicePoint.Expect100Continue}");

                    httpWebRequest.ServicePoint.MaxIdleTime = 4 * 60 * 60 * 1000; // 4h
                    httpWebRequest.KeepAlive = true;
                    httpWebRequest.ServicePoint.SetTcpKeepAlive(true, 3 * 60 * 1000, 3 * 60 * 1000);
                }

                // The envelope is built from the configuration and the application at call time,
                // so a configuration change between calls changes its To and AppliesTo addresses.
                XmlDocument soapEnvelope = CreateSoapEnvelope(application);

                // Write data
                using (Stream stm = httpWebRequest.GetRequestStream())
                {
                    // Save writes the whole envelope. Disposing the stream finishes the request
                    // body before GetResponse is called.
                    soapEnvelope.Save(stm);
                }

                // Get response
                XmlDocument resultXmlDoc = new XmlDocument();
                // GetResponse throws WebException for HTTP error statuses; the WebException catch
                // below handles that path and also reads SOAP faults from the error body.
                using (WebResponse webResponse = httpWebRequest.GetResponse())
                using (StreamReader rd = new StreamReader(webResponse.GetResponseStream()))
                {
                    string strresult = rd.ReadToEnd();
                    // The whole body is read as text and parsed; a non-XML body throws
                    // XmlException, which the general catch logs and rethrows.
                    resultXmlDoc.LoadXml(strresult);
                }

                Log.Info($"Received response from VS, verifying digital signature... ");

                XmlNamespaceManager xmlNameSpaceManager = PrepareNamespaceManager(resultXmlDoc);
                // A fault inside a successful HTTP response becomes a plain exception carrying the
                // fault text.
                string fault = HandleFault(resultXmlDoc, xmlNameSpaceManager);
                if (!string.IsNullOrEmpty(fault))
                {
                    throw new Exception(fault);
                }
                
                bool isValid = false;

                //SIGNATURE VERIFICATION BY VS STS
                XmlDocument xSamlDoc = new XmlDocument();
                // The response collection element is copied into a separate document, and that
                // copy is what the signature verifier receives.
                XmlNode samlTokenNode = GetSamlTokenForEER(resultXmlDoc);
                xSamlDoc.LoadXml(samlTokenNode.OuterXml);

                // Verification order is the certificate the server presented in TLS, then
                // vsSTSCert, then vsSTSCert2020. Each later attempt runs only if the earlier ones
                // failed or had no certificate.
                if (httpWebRequest.ServicePoint != null)
                {
                    // ServicePoint.Certificate holds the server certificate received on this
                    // service point, and is null if none was recorded.
                    X509Certificate vsCertificate = httpWebRequest.ServicePoint.Certificate;
                    if (vsCertificate != null)
                    {
                        isValid = SignatureVerification.VerifyXmlSignature(xSamlDoc, new X509Certificate2(vsCertificate), xmlNameSpaceManager);
                        Log.Debug($"Preverjanje SAML žetona s strežniškim potrdilom ({vsCertificate.Subject}) je {(isValid ? "uspelo" : "spodletelo")}.");
                    }
                }

                //SIGNATURE VERIFICATION BY VS STS WITH SELF-HOSTED CERT
                if (!isValid && vsSTSCert != null)
                {
                    // Falls back to the bundled certificate chosen for the configured environment.
                    isValid = SignatureVerification.VerifyXmlSignature(xSamlDoc, vsSTSCert, xmlNameSpaceManager);
                    Log.Debug($"Preverjanje SAML žetona s STS potrdilom ({vsSTSCert.Subject}) je {(isValid ? "uspelo" : "spodletelo")}.");
                }

                //SIGNATURE VERIFICATION BY VS STS WITH SELF-HOSTED CERT
                if (!isValid && vsSTSCert2020 != null)
                {
                    isValid = SignatureVerification.VerifyXmlSignature(xSamlDoc, vsSTSCert2020, xmlNameSpaceManager);
                    Log.Debug($"Preverjanje SAML žetona s STS potrdilom ({vsSTSCert2020.Subject}) je {(isValid ? "uspelo" : "spodletelo")}.");
                }

                Log.Info($"SAML token digital signature is {(isValid ? "valid" : "NOT valid")}.");

                // An unverified token is rejected before any instance field is filled from it.
                if (!isValid)
                {
                    throw new SplosnaIzjema("Podpis varnostnega žetona ni veljaven.");
                }

                // Identity state is stored only after verification succeeds. pkCertificate may be
                // null here, in which case GetClientCertificate resolves the certificate later
                // from B64EncodedClientCert.
                B64EncodedClientCert= b64EncodedClientCert; 
                this.institucija = institucija;
                clientCertificate = pkCertificate;
                this.application = application;
                VirCertifikata = virCertifikata;

                // The assertion is copied into its own document so that every parser below can use
                // XPaths rooted at /saml:Assertion.
                XmlDocument xAssertion = ExtractSamlAssertionNode(resultXmlDoc, xmlNameSpaceManager);
                // Each of these parsers returns an empty string when its attribute is missing, so
                // after a local login these fields are never null.
                userIdBPI = ParseUserBPIFromSamlAssertion(xAssertion, xmlNameSpaceManager);
                userId = ParseUserIDFromSamlAssertion(xAssertion, xmlNameSpaceManager);
                userName = ParseUserNameFromSamlAssertion(xAssertion, xmlNameSpaceManager);
                // Role parsing throws when no role belongs to the login institution. In that case
                // the lines after it are skipped, but the fields above already hold values from
                // this token. It also resets and re-derives the pharmacist and nurse-administrator
                // flags.
                userRoles = ParseUserRolesFromSamlAssertion(xAssertion, xmlNameSpaceManager, institucija);
                IDsBPI = ParseUserInstitutionsIdBPISamlAssertion(xAssertion, xmlNameSpaceManager);
                // Expiry is read from the full response, not from the copied assertion; a missing
                // or unparsable NotOnOrAfter throws after the roles have been stored.
                tokenExpirationDate = ParseExpirationDateFromSamlToken(resultXmlDoc, xmlNameSpaceManager);

                // C# evaluates arguments left to right, so the signature value is read before
                // RemoveSignatureValue overwrites it in samlTokenNode; swapping these two
                // arguments would pass the placeholder text as the signature. The overwrite also
                // changes resultXmlDoc, which is why all parsing happens before this point.
                if (OnAuthenticated != null)
                {
                    OnAuthenticated(this.application, SecureStringHelper.ToSecureString(GetSignatureValueFromSamlToken(samlTokenNode, xmlNameSpaceManager)), this.RemoveSignatureValue(samlTokenNode, xmlNameSpaceManager), userIdBPI, this.institucija.IdBPI, ConnectionGroupName);
                }

                // True whenever reached, because ParseUserRolesFromSamlAssertion throws instead of
                // returning an empty list.
                return userRoles.Count > 0;
            }
            catch (WebException e)
            {
                e.LogExceptionDetails(Log);

                //Prikaz IzjemaVS če je na voljo
                using (WebResponse response = e.Response)
                {
                    // An error response with a body is parsed for a SOAP fault. If one is found, a
                    // SplosnaIzjema with code VS_AuthenticateError wraps the WebException. A body
                    // that is not XML makes LoadXml throw, and that XmlException leaves the method
                    // in place of the WebException.
                    if (response != null)
                    {
                        using (Stream data = response.GetResponseStream())
                        using (var reader = new StreamReader(data))
                        {
                            string strresult = reader.ReadToEnd();
                            XmlDocument resultXmlDoc = new XmlDocument();
                            resultXmlDoc.LoadXml(strresult);
                            XmlNamespaceManager xmlNameSpaceManager = PrepareNamespaceManager(resultXmlDoc);
                            string fault = HandleFault(resultXmlDoc, xmlNameSpaceManager);
                            if (!string.IsNullOrEmpty(fault))
                            {
                                // Thrown from inside a catch block, so the general catch below
                                // does not see it, and it reaches the caller without that catch's
                                // logging.
                                throw new SplosnaIzjema("Napaka ob prijavi: " + fault, e, "VS_AuthenticateError");
                            }
                        }
                    }
                }

                // Rethrows the original WebException, with its stack, when there was no response
                // or the body carried no fault.
                throw;
            }
            catch (Exception e)
            {
                e.LogExceptionDetails();
                throw;
            }
        }


        public bool Ping()
        {
            // Posts a ping envelope to an admin endpoint derived from the STS URL. It returns true
            // only when the single return element's text is exactly "2", and false for any other
            // text. Faults, a missing return element or several return elements throw.
            try
            {
                // Case-insensitive replacement of the path segment; if the STS URL does not
                // contain "/PicketLinkSTS", the ping goes to the STS URL unchanged.
                string urlVsAdmin = Regex.Replace(vsSTSUrl, "/PicketLinkSTS", "/vsAdmin", RegexOptions.IgnoreCase);
                Log.Info($"Sending ping request to VS {urlVsAdmin}");

                // No client certificate is attached, keep-alive is off and no connection group is
                // set, so the ping uses a short-lived connection outside the login's group.
                HttpWebRequest httpWebRequest = CreateAuthenticationRequest(urlVsAdmin, null);
                httpWebRequest.KeepAlive = false;
                // Replaces the container assigned by Authenticate, so GetCookieContainer returns
                // the ping's container afterwards.
                this.CookieContainer = new CookieContainer();

                httpWebRequest.CookieContainer = this.CookieContainer;
                XmlDocument pingEnvelope = CreatePingSoapEnvelope();

                // Write data
                using (Stream stm = httpWebRequest.GetRequestStream())
                {
                    pingEnvelope.Save(stm);
                }

                // Get response
                XmlDocument resultXmlDoc = new XmlDocument();
                using (WebResponse webResponse = httpWebRequest.GetResponse())
                using (StreamReader rd = new StreamReader(webResponse.GetResponseStream()))
                {
                    string strresult = rd.ReadToEnd();
                    resultXmlDoc.LoadXml(strresult);
                }

                Log.Info($"Received response from VS... ");

                XmlNamespaceManager xmlNameSpaceManager = PrepareNamespaceManager(resultXmlDoc);

                string fault = HandleFault(resultXmlDoc, xmlNameSpaceManager);
                if (!string.IsNullOrEmpty(fault))
                {
                    // Like Authenticate, a SOAP fault in a successful reply becomes an exception
                    // carrying the fault text.
                    throw new Exception(fault);
                }

                // The ns2 prefix is bound to the ping service namespace in
                // PrepareNamespaceManager; return has no prefix, so it matches only an element
                // without a namespace.
                XmlNodeList pingResults = resultXmlDoc.SelectNodes("//ns2:pingResponse/return", xmlNameSpaceManager);
                if (pingResults.Count == 0 || pingResults.Count >= 2)
                {
                    throw new Exception("Ping failed: response parse error");
                }

                return (pingResults[0] as XmlElement).InnerText == "2";
            }
            catch (Exception e)
            {
                // Only the message is logged here; the full exception is rethrown to the caller.
                Log.Error(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Overwrites the SignatureValue text inside samlTokenNode and returns the whole
        /// collection's XML. This changes the node and its owning document in place, so a caller
        /// that needs the real value must read it first, as Authenticate does.
        /// </summary>
        private string RemoveSignatureValue(XmlNode samlTokenNode, XmlNamespaceManager xmlNamespaceManager)
        {
            // The path is relative to the RequestSecurityTokenResponseCollection element returned
            // by GetSamlTokenForEER, and it selects the first response only.
            XmlNode signatureNode = samlTokenNode.SelectSingleNode("wst:RequestSecurityTokenResponse/wst:RequestedSecurityToken/saml:Assertion/dsig:Signature/dsig:SignatureValue", xmlNamespaceManager);
            if (signatureNode == null)
            {
                Log.Error("Could not find SAML token signature.");
                throw new SplosnaIzjema("Notranja napaka pri preverjanju podpisa varnostnega žetona.");
            }

            signatureNode.InnerText = "@SignatureValue";

            return samlTokenNode.OuterXml;
        }

        /// <summary>
        /// Uses the same relative path as RemoveSignatureValue, and a missing element throws the
        /// same internal-error message in both.
        /// </summary>
        private string GetSignatureValueFromSamlToken(XmlNode samlTokenNode, XmlNamespaceManager xmlNamespaceManager)
        {
            XmlNode signatureNode = samlTokenNode.SelectSingleNode("wst:RequestSecurityTokenResponse/wst:RequestedSecurityToken/saml:Assertion/dsig:Signature/dsig:SignatureValue", xmlNamespaceManager);
            if (signatureNode == null)
            {
                Log.Error("Could not find SAML token signature.");
                throw new SplosnaIzjema("Notranja napaka pri preverjanju podpisa varnostnega žetona.");
            }

            return signatureNode.InnerText;
        }

        /// <summary>
        /// DateTime.TryParse with default styles converts a timestamp with a UTC designator to
        /// local time, which matches the DateTime.Now comparison in IsSamlTokenValid.
        /// </summary>
        private DateTime ParseExpirationDateFromSamlToken(XmlDocument samlToken, XmlNamespaceManager xmlNamespaceManager)
        {
            // The attribute is read from the first response's assertion Conditions; a token
            // without NotOnOrAfter fails the login.
            XmlNode expirationNode = samlToken.SelectSingleNode("/SOAP-ENV:Envelope/SOAP-ENV:Body/wst:RequestSecurityTokenResponseCollection/wst:RequestSecurityTokenResponse/wst:RequestedSecurityToken/saml:Assertion/saml:Conditions/@NotOnOrAfter", xmlNamespaceManager);
            if (expirationNode == null)
            {
                throw new Exception("Cannot find expiration node in the SAML token.");
            }

            DateTime expirationDate;
            if (!DateTime.TryParse(expirationNode.InnerText, out expirationDate))
            {
                throw new Exception("Unable to parse expiration date in the SAML token.");
            }

            Log.Info($"Expiration date in SAML assertion: {expirationDate}");
            return expirationDate;
        }
        #region Stvari vezane na dostop do TALRITIX eHealth IK Svc (ASMX)

        /// <summary>
        /// Vrne uporabnikovo potrdilo.
        /// </summary>
        /// <returns></returns>
        public X509Certificate2 GetClientCertificate()
        {
            // Works in two steps: first it makes sure a Base64 certificate is known (fetching it
            // from the remote side when remote work is on), then it builds the certificate object
            // and caches it.
            if (string.IsNullOrEmpty(B64EncodedClientCert))
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        // Every application except ENarocanje uses the IOperations proxy, and
                        // ENarocanje uses IOperationsENAR; the other remote getters below branch
                        // the same way.
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        B64EncodedClientCert = rOperations.GetClientCertificatePublicKey();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        B64EncodedClientCert = rOperations.GetClientCertificatePublicKey();
                    }
                }

                // Locally, or when the remote side also has none, a missing certificate means no
                // login and raises UserNotLoggedIn.
                if (string.IsNullOrEmpty(B64EncodedClientCert))
                {
                    throw new SplosnaIzjema("Za izvedbo zahtevane operacije je potrebno izvesti prijavo.", "UserNotLoggedIn", string.Empty);
                }
            }

            
            // In remote mode the certificate is decoded from Base64 and holds only the public
            // part. Locally it must be found in a store together with its private key, or FindCert
            // throws.
            if (clientCertificate == null)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    clientCertificate = new X509Certificate2(Convert.FromBase64String(B64EncodedClientCert));
                }
                else
                {
                    clientCertificate = FindCert(B64EncodedClientCert);
                }
            }

            return clientCertificate;
        }

        public CookieContainer GetCookieContainer()
        {
            return CookieContainer;
        }

        /// <summary>
        /// Vrne uporabnikovo organizacijo.
        /// </summary>
        /// <returns></returns>
        public Institucija VrniInstitucijo()
        {
            // Lazy fetch: a null institution is requested from the remote side only in remote
            // mode; otherwise null is returned as is. The getters below follow the same pattern
            // with their own fields.
            if (institucija == null)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        institucija = rOperations.VrniInstitucijo();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        institucija = rOperations.VrniInstitucijo();
                    }
                }
            }

            return institucija;
        }

        /// <summary>
        /// Vrne uporabnikovo ID zdravstveno poslovno identifikacijo (BPI) - prefix + identifikator.
        /// </summary>
        /// <returns></returns>
        public string VrniIdBPI()
        {
            // After a local login this holds the IdBPI attribute or an empty string, so the remote
            // branch runs only before login or after Logout.
            if (userIdBPI == null)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        userIdBPI = rOperations.VrniIdBPI();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        userIdBPI = rOperations.VrniIdBPI();
                    }
                }
            }

            return userIdBPI;
        }

        /// <summary>
        /// Vrne uporabnikovo ID s pametne kartice.
        /// </summary>
        /// <returns></returns>
        public string VrniId()
        {
            // Same lazy pattern for the card ID; an empty string from the token counts as known
            // and is not requested again.
            if (userId == null)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        userId = rOperations.VrniId();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        userId = rOperations.VrniId();
                    }
                }
            }

            return userId;
        }

        /// <summary>
        /// Vrne uporabnikovo ID iz Varnostne sheme – prednostno vrne IDBPI iz at:business-premises-id, če je izven prednostni sicer ID iz at:person-authorisations-id.
        /// </summary>
        /// <returns></returns>
        public string VrniVSId()
        {
            // VrniIdBPI returns an empty string when the token had no IdBPI attribute, and then
            // the card ID is used instead. For example, BPI "" and ID "X" give "X".
            string id = this.VrniIdBPI();
            if (string.IsNullOrEmpty(id))
            {
                id = VrniId();
            }
            return id;
        }
        /// <summary>
        /// Vrne uporabnikovo ime.
        /// </summary>
        /// <returns></returns>
        public string VrniNaziv()
        {
            // Same lazy pattern for the display name read from the token's name attribute.
            if (userName == null)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        userName = rOperations.VrniNaziv();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        userName = rOperations.VrniNaziv();
                    }
                }
            }

            return userName;
        }

        /// <summary>
        /// Vrne stanje ali je uporabnik farmacevt.
        /// </summary>
        /// <returns></returns>
        public bool IsFarmacevt()
        {
            // Checks the set flag rather than the value, so a false learned from the token or the
            // remote side is not requested again. Locally, with the flag unset, false is returned.
            if (!farmacevtSet)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        Farmacevt = rOperations.IsFarmacevt();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        Farmacevt = rOperations.IsFarmacevt();
                    }
                }
            }

            return Farmacevt;
        }

        /// <summary>
        /// Stanje ali je uporabnik sestra administrator.
        /// </summary>
        /// <returns></returns>
        public bool IsSestraAdministrator()
        {
            // Same cached-flag logic as IsFarmacevt, for the nurse-administrator role.
            if (!sestraAdministratorSet)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        SestraAdministrator = rOperations.IsSestraAdministrator();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        SestraAdministrator = rOperations.IsSestraAdministrator();
                    }
                }
            }

            return SestraAdministrator;
        }

        /// <summary>
        /// Vrne uporabnikove vloge izvajalca v sistemu.
        /// </summary>
        /// <returns></returns>
        public List<string> GetUserRoles()
        {
            // Returns the list instance stored in the field, so a caller that modifies it changes
            // the cached roles.
            if (userRoles == null)
            {
                if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
                {
                    if (application != Application.ENarocanje)
                    {
                        IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                        userRoles = rOperations.VrniVloge();
                    }
                    else
                    {
                        IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                        userRoles = rOperations.VrniVloge();
                    }
                }
            }

            return userRoles;
        }

        public bool Logout()
        {
            // Clears every cached identity field, sets the certificate source back to
            // WindowsStore, and sets the cookie container and connection group to null; it returns
            // true whenever it completes.
            B64EncodedClientCert = null;
            clientCertificate = null;
            institucija = null;
            VirCertifikata = S35VirCertifikata.WindowsStore;
            // The list is cleared before it is dropped, so a caller still holding the reference
            // from GetUserRoles also sees it empty.
            if (userRoles != null)
            {
                userRoles.Clear();
                userRoles = null;
            }

            userIdBPI = null;
            userId = null;
            userName = null;
            IDsBPI = null;
            // MinValue marks "no token"; IsSamlTokenValid then returns false locally and asks the
            // remote side in remote mode.
            tokenExpirationDate = DateTime.MinValue;

            // Looks up the service point by the configured STS URL; FindServicePoint creates one
            // if none exists yet.
            ServicePoint servicePoint = ServicePointManager.FindServicePoint(new Uri(IKConfig.Konfiguracija.UrlVarnostnaShema));
            if (servicePoint != null)
            {
                // Closes the pooled connections of the group created by Authenticate, so a new
                // login opens fresh TLS connections with its own certificate.
                servicePoint.CloseConnectionGroup(ConnectionGroupName);
                try
                {
                    // Calls a non-public ServicePoint method through reflection. If the method is
                    // absent, GetMethod returns null and Invoke throws; that is caught and logged,
                    // so Logout still completes.
                    MethodInfo dynMethod = servicePoint.GetType().GetMethod("ReleaseAllConnectionGroups", BindingFlags.NonPublic | BindingFlags.Instance);
                    dynMethod.Invoke(servicePoint, null);
                }
                catch (Exception e)
                {
                    Log.Error("Service point ReleaseAllConnectionGroups() call failed!", e);
                }
            }
            ConnectionGroupName = null;
            CookieContainer = null;
            // Assigning through the properties sets the Set flags to true, so each flag is cleared
            // again right after; reversing these pairs would leave both roles marked as known
            // false.
            Farmacevt = false;
            farmacevtSet = false;
            SestraAdministrator = false;
            sestraAdministratorSet = false;

            // Null arguments tell subscribers that the session has ended.
            if (OnAuthenticated != null)
            {
                OnAuthenticated(application, null, null, null, null, null);
            }
            
            return true;
        }

        /// <summary>
        /// Preveri avtorizacijo uporabnika za izvajanje posamezne vloge (odvisno od liste vlog v OLCK-VS storitvi vloge).
        /// </summary>
        /// <param name="permission">Vloga, ki mora uporabnik misti za dostop.</param>
        /// <returns></returns>
        public bool IsAuthorized(string permission)
        {
            //Preveri če ima uporabnik potrebno vlogo
            var userRoles = GetUserRoles();
            // A role counts only on an exact, case-sensitive match with a role from the login
            // institution; in remote mode the list may come from the remote side through
            // GetUserRoles.
            if (userRoles == null) return false;
          
            if (userRoles.Contains(permission)) return true;
            return false;
        }

        /// <summary>
        /// Preveri ali ima uporabnik avtorizacijo v dani instituciji (mora biti enak siceršnji eksplicitno zahtevani).
        /// </summary>
        /// <param name="idBPI"></param>
        /// <returns></returns>
        public bool HasInstitutionAuthorization(string idBPI)
        {
            // Remote mode always defers to the remote side. Locally the check needs IDsBPI from
            // Authenticate, which is null before login and after Logout.
            if (IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
            {
                if (application != Application.ENarocanje)
                {
                    IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                    return rOperations.HasInstitutionAuthorization(idBPI);
                }
                else
                {
                    IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                    return rOperations.HasInstitutionAuthorization(idBPI);
                }
            }
            // List.Contains compares the BPI strings exactly, against the distinct set parsed from
            // all roleWithBPI values.
            return IDsBPI.Contains(idBPI);
        }

        /// <summary>
        /// Stanje ali je žeton za trenutno pridobljen/trenutni certifikat popolnoma veljaven.
        /// </summary>
        /// <returns></returns>
        public bool IsSamlTokenValid()
        {
            // The remote lookup happens only while the local expiry is unset.
            if (tokenExpirationDate == DateTime.MinValue
                && IKConfig.Konfiguracija.OmogociOddaljenoDelo
                && OperationsHelper.RunningRemote())
            {
                if (application != Application.ENarocanje)
                {
                    IOperations rOperations = OperationsFactory.GetOperationsProxy(this, null, null, null, null);
                    tokenExpirationDate = rOperations.GetTokenExpirationDate();
                }
                else
                {
                    IOperationsENAR rOperations = OperationsFactory.GetOperationsProxy(this, (ICOSWebService)null);
                    tokenExpirationDate = rOperations.GetTokenExpirationDate();
                }
            }

            // The comparison is inclusive, so a token counts as valid up to and including its
            // NotOnOrAfter instant; MinValue gives false.
            return DateTime.Now <= tokenExpirationDate;
        }

        public List<VSMessage> GetUserMessages(string b64EncodedCertPublicKey, Application application)
        {
            try
            {
                // The certificate bytes and the application's service address are sent to the
                // announcement service; GetServiceProviderAddress returns an empty string for an
                // unrecognized STS URL.
                var announcements = announcementServiceProxy.GetAnnouncements(
                    Convert.FromBase64String(b64EncodedCertPublicKey)
                    , GetServiceProviderAddress(application));
                if (announcements != null)
                {
                    // Each announcement becomes a VSMessage with its body decoded as UTF-8 HTML; a
                    // null reply from the service is passed on as null rather than as an empty
                    // list.
                    return announcements.Select(message => new VSMessage
                    {
                        Id = message.announcementId,
                        RequireSignature = message.sigRequired,
                        ValidFrom = message.validFrom,
                        ValidFromSpecified = message.validFromSpecified,
                        ValidTo = message.validTo,
                        ValidToSpecified = message.validToSpecified,
                        HTML = GetHTML(message.announcement1)
                    }).ToList();
                }
                else
                {
                    return null;
                }
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                Log.Error($"Error retrieving list of announcements for user: {e.Message}");
                if (e.Message == "User does not exist")
                {
                    throw new SplosnaIzjema("Napaka ob pridobivanju novih sporočil za uporabnika. Uporabnik s tem certifikatom ne obstaja.");
                }
                else if (e.Message == "User certificate unknown CA")
                {
                    throw new SplosnaIzjema("Napaka ob pridobivanju novih sporočil za uporabnika. Neznan izdajatelj certifikata.");
                }
                else
                {
                    throw new SplosnaIzjema("Napaka ob pridobivanju novih sporočil za uporabnika.");
                }
            }
            catch (Exception e)
            {
                Log.Error($"Error retrieving list of announcements for user: {e.Message}");
                throw;
            }
        }

        /// <summary>
        /// Encoding.UTF8 replaces invalid byte sequences with replacement characters instead of
        /// throwing; a null array throws ArgumentNullException.
        /// </summary>
        private string GetHTML(byte[] announcement)
        {
            return Encoding.UTF8.GetString(announcement);
        }

        public void SubmitSignedMessage(string b64EncodedCertPublicKey, VSMessage message)
        {
            try
            {
                // An empty signature is skipped silently only when Required was specified and is
                // false; in every other case it throws.
                if (string.IsNullOrEmpty(message.Signature))
                {
                    if (message.RequiredSpecified && !message.Required)
                    {
                        Log.Warn("Signature for non-required message not supplied. Skipping.");
                        return;
                    }
                    Log.Error("Empty signature supplied to user message submit method.");
                    throw new Exception("Napaka pri podpisovanju izjave (podpis je prazen).");
                }
                // The message ID is sent as text and the signature text as UTF-8 bytes; the two
                // out flags report how the service handled the submission.
                announcementServiceProxy.SubmitSignedAnnouncement(Convert.FromBase64String(b64EncodedCertPublicKey), $"{message.Id}", Encoding.UTF8.GetBytes(message.Signature), out bool acknowledged, out bool deferred);
                // Only "deferred and not acknowledged" is treated as failure; every other
                // combination, including neither flag set, counts as success.
                if (deferred && !acknowledged)
                {
                    throw new SplosnaIzjema("Neznana napaka pri oddaji podpisanega dokumenta.");
                }
            }
            catch (Exception e)
            {
                // Logs the message ID and rethrows, including the exceptions thrown inside this
                // try.
                Log.Error($"Error while submitting user message signature for message {message.Id}: {e.Message}");
                throw;
            }
        }

        public void CloseUserMessagesConnections(string b64EncodedCertPublicKey)
        {
            // Closes the shared announcement proxy's pooled connections by its fixed group name,
            // then calls the same non-public release method as Logout; a reflection failure is
            // logged and the method returns.
            var announcementsUri = new Uri(announcementServiceProxy.Url);
            ServicePoint servicePoint = ServicePointManager.FindServicePoint(announcementsUri);
            if (servicePoint != null)
            {
                Log.Info($"Announcements URI = {announcementsUri.AbsoluteUri}");
                Log.Info($"Announcements SP1 = {servicePoint.GetHashCode()}");
                servicePoint.CloseConnectionGroup(announcementServiceProxy.ConnectionGroupName);
                try
                {
                    MethodInfo dynMethod = servicePoint.GetType().GetMethod("ReleaseAllConnectionGroups", BindingFlags.NonPublic | BindingFlags.Instance);
                    dynMethod.Invoke(servicePoint, null);
                }
                catch (Exception e)
                {
                    Log.Error("Service point ReleaseAllConnectionGroups() call failed!", e);
                    return;
                }
            }
        }
        #endregion

        #region private api

        /// <summary>
        /// Returns the RequestSecurityTokenResponseCollection element, which is the root for the
        /// relative XPaths in RemoveSignatureValue and GetSignatureValueFromSamlToken. It builds
        /// its own namespace manager, so it works on any response document.
        /// </summary>
        internal XmlNode GetSamlTokenForEER(XmlDocument samlToken)
        {
            XmlNamespaceManager xmlNamespaceManager = PrepareNamespaceManager(samlToken);
            XmlNode samlTokenNode = samlToken.SelectSingleNode("/SOAP-ENV:Envelope/SOAP-ENV:Body/wst:RequestSecurityTokenResponseCollection", xmlNamespaceManager);
            if (samlTokenNode == null)
            {
                throw new Exception("Cannot find SAML assertion in VS response.");
            }
            return samlTokenNode;
        }

        /// <summary>
        /// Poiska certifikat v Windows trgovini certifikatov.
        /// </summary>
        /// <param name="b64encodedString"></param>
        /// <returns></returns>
        private X509Certificate2 FindCert(string b64encodedString)
        {
            // Decodes the login certificate and looks it up by serial number, first in the current
            // user's personal store and then in the machine's. The found copy must hold a private
            // key, because the decoded certificate holds only the public part.
            if (string.IsNullOrEmpty(b64encodedString)) throw new SplosnaIzjema("Za izvedbo zahtevane operacije je potrebno izvesti prijavo.");

            X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(b64encodedString));

            // The ?? falls through to LocalMachine when CurrentUser has no match or more than one
            // match.
            X509Certificate2 signingCertificate = FindCertInStore(cert, StoreLocation.CurrentUser) ?? FindCertInStore(cert, StoreLocation.LocalMachine);
            if (signingCertificate == null)
            {
                throw new SplosnaIzjema("Certifikat, naveden ob prijavi, ni nameščen na sistemu.");
            }

            if (!signingCertificate.HasPrivateKey)
            {
                throw new SplosnaIzjema("Certifikat nima nameščenega zasebnega ključa ali zasebnega ključa ni bilo možno najti.");
            }

            return signingCertificate;
        }

        /// <summary>
        /// Finds by serial number with validOnly set to false, so expired or untrusted certificates
        /// still match; zero matches or several matches return null. OpenExistingOnly makes Open
        /// throw if the store does not exist.
        /// </summary>
        private X509Certificate2 FindCertInStore(X509Certificate2 cert, StoreLocation location)
        {
            if (cert == null) throw new Exception("Client certificate is null.");

            X509Store store = new X509Store(StoreName.My, location);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection certCollection = store.Certificates.Find(X509FindType.FindBySerialNumber, cert.SerialNumber, false);

            if (certCollection.Count == 1)
            {
                return certCollection[0];
            }
            return null;
        }

        private XmlDocument ExtractSamlAssertionNode(XmlDocument xResult, XmlNamespaceManager xmlNamespaceManager)
        {
            // Selects the assertion of the first response in the collection; a response without
            // one fails the login.
            XmlNode assertionToken = xResult.SelectSingleNode("/SOAP-ENV:Envelope/SOAP-ENV:Body/wst:RequestSecurityTokenResponseCollection/wst:RequestSecurityTokenResponse/wst:RequestedSecurityToken/saml:Assertion", xmlNamespaceManager);
            if (assertionToken == null)
            {
                throw new Exception("Cannot find SAML assertion in VS response.");
            }

            XmlDocument xAssertion = new XmlDocument();
            // Loading the OuterXml into a new document makes saml:Assertion the document root,
            // which the parsers' absolute XPaths require.
            xAssertion.LoadXml(assertionToken.OuterXml);
            return xAssertion;
        }

        /// <summary>
        /// Returns the faultstring text, or the whole Fault element's text when faultstring is
        /// missing, or null when the body has no Fault. faultstring is looked up without a prefix,
        /// so it matches only an unqualified child element.
        /// </summary>
        private string HandleFault(XmlDocument xResult, XmlNamespaceManager xmlNamespaceManager)
        {
            // <SOAP-ENV:Fault>
            //<faultcode>SOAP-ENV:Client</faultcode>
            //<faultstring>User not authenticated</faultstring>
            //</SOAP-ENV:Fault>

            XmlNode faultNode = xResult.SelectSingleNode("/SOAP-ENV:Envelope/SOAP-ENV:Body/SOAP-ENV:Fault", xmlNamespaceManager);

            if (faultNode != null)
            {
                XmlNode faultString = faultNode.SelectSingleNode("faultstring");
                if (faultString == null)
                {
                    return faultNode.InnerText;
                }
                else
                {
                    return faultString.InnerText;
                }
            }

            return null;
        }

        #endregion

        #region configuration initialization

        /// <summary>
        /// Runs on each configuration change. It updates the STS URL and the announcement URL only
        /// when a URL is given, then chooses the bundled certificate pair by a substring of the
        /// URL; an unrecognized URL clears both, leaving only the server's TLS certificate for
        /// verification.
        /// </summary>
        private static void IKConfig_OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            Log.Debug("Configuring VS...");

            if (konfiguracija != null)
            {
                if (!string.IsNullOrEmpty(konfiguracija.UrlVarnostnaShema))
                {
                    Log.Info($"Setting VS URL to: {konfiguracija.UrlVarnostnaShema}");
                    vsSTSUrl = konfiguracija.UrlVarnostnaShema;
                    SetupAnnouncementServiceUrl(konfiguracija);
                }

                if (konfiguracija.UrlVarnostnaShema.ToLower().Contains(ProductionUrl))
                {
                    // Both certificates come from embedded resources, so verification does not
                    // depend on the machine's certificate store.
                    vsSTSCert = new X509Certificate2(Resources.vs_cs_ezdrav_si); 
                    vsSTSCert2020 = new X509Certificate2(Resources.vs_cs_ezdrav_si_2020);
                }
                else if (konfiguracija.UrlVarnostnaShema.ToLower().Contains("sts-test.example"))
                {
                    vsSTSCert = new X509Certificate2(Resources.vs_test_cs_ezdrav_si);
                    vsSTSCert2020 = new X509Certificate2(Resources.vs_test_cs_ezdrav_si_2020);
                }
                else
                {
                    vsSTSCert = null;  
                    vsSTSCert2020 = null;                      
                }
            }
        }

        /// <summary>
        /// Sets the proxy URL for the matched environment. If no branch matches, the proxy keeps
        /// its previous URL; the URL is logged either way.
        /// </summary>
        private static void SetupAnnouncementServiceUrl(Konfiguracija.Konfiguracija konfiguracija)
        {
            if (konfiguracija.UrlVarnostnaShema.ToLower().Contains(ProductionUrl))
            {
                announcementServiceProxy.Url = $"https://{ProductionUrl}/VS.webservices/services/announcements";
            }
            else if (konfiguracija.UrlVarnostnaShema.ToLower().Contains("sts-test.example"))
            {
                //WORKAROUND - dev ne obstaja KPVS
                announcementServiceProxy.Url = $"https://{TestUrl}/VS.webservices/services/announcements";
            }
            else if (konfiguracija.UrlVarnostnaShema.ToLower().Contains("sts-test.example"))
            {
                //WORKAROUND - TEST ne obstaja KPVS
                announcementServiceProxy.Url = $"https://{TestUrl}/VS.webservices/services/announcements";
            }
            Log.Info($"Setting VS announcement URL to: {announcementServiceProxy.Url}");
        }

        private HttpWebRequest CreateAuthenticationRequest(string vsSTSUrl, X509Certificate2 clientCert)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(vsSTSUrl);
            string ikVersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            httpWebRequest.ContentType = "text/xml;charset=\"utf-8\"";
            httpWebRequest.Accept = "text/xml";
            httpWebRequest.Method = "POST";
            httpWebRequest.UserAgent = $"IK/{ikVersionNumber}";
            if (clientCert != null) {
                httpWebRequest.ClientCertificates.Add(clientCert);
            };
            return httpWebRequest;
        }

        /// <summary>
        /// Builds a WS-Trust Issue request for a SAML 2.0 token with the PublicKey key type.
        /// MessageID is a fresh GUID on each call, To is the configured STS URL, and AppliesTo
        /// names the service address for the application.
        /// </summary>
        private XmlDocument CreateSoapEnvelope(Application application)
        {
            XmlDocument soapEnvelop = new XmlDocument();
            soapEnvelop.LoadXml(
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">\r\n" +
            "   <soap:Header>\r\n" +
            "      <Action xmlns=\"http://www.w3.org/2005/08/addressing\">http://docs.oasis-open.org/ws-sx/ws-trust/200512/RST/Issue</Action>\r\n" +
            $"      <MessageID xmlns=\"http://www.w3.org/2005/08/addressing\">urn:uuid:{Guid.NewGuid().ToString()}</MessageID>\r\n" +
            $"      <To xmlns=\"http://www.w3.org/2005/08/addressing\">{IKConfig.Konfiguracija.UrlVarnostnaShema}</To>\r\n" +
            "      <ReplyTo xmlns=\"http://www.w3.org/2005/08/addressing\">\r\n" +
            "         <Address>http://www.w3.org/2005/08/addressing/anonymous</Address>\r\n" +
            "      </ReplyTo>\r\n" +
            "   </soap:Header>\r\n" +
            "   <soap:Body>\r\n" +
            "      <wst:RequestSecurityToken xmlns:wst=\"http://docs.oasis-open.org/ws-sx/ws-trust/200512\">\r\n" +
            "         <wst:SecondaryParameters>\r\n" +
            "            <t:TokenType xmlns:t=\"http://docs.oasis-open.org/ws-sx/ws-trust/200512\">http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0</t:TokenType>\r\n" +
            "            <t:KeyType xmlns:t=\"http://docs.oasis-open.org/ws-sx/ws-trust/200512\">http://docs.oasis-open.org/ws-sx/ws-trust/200512/PublicKey</t:KeyType>\r\n" +
            "            <t:KeySize xmlns:t=\"http://docs.oasis-open.org/ws-sx/ws-trust/200512\">256</t:KeySize>\r\n" +
            "         </wst:SecondaryParameters>\r\n" +
            "         <wst:RequestType>http://docs.oasis-open.org/ws-sx/ws-trust/200512/Issue</wst:RequestType>\r\n" +
            "         <wsp:AppliesTo xmlns:wsp=\"http://schemas.xmlsoap.org/ws/2004/09/policy\">\r\n" +
            "            <wsa:EndpointReference xmlns:wsa=\"http://www.w3.org/2005/08/addressing\">\r\n" +
            $"               <wsa:Address>{GetServiceProviderAddress(application)}</wsa:Address>\r\n" +
            "            </wsa:EndpointReference>\r\n" +
            "         </wsp:AppliesTo>\r\n" +
            "         <wst:Renewing/>\r\n" +
            "      </wst:RequestSecurityToken>\r\n" +
            "   </soap:Body>\r\n" +
            "</soap:Envelope>\r\n"
            );

            return soapEnvelop;
        }

        /// <summary>
        /// Fixed ping request carrying the value 1; Ping accepts only "2" in the reply.
        /// </summary>
        private XmlDocument CreatePingSoapEnvelope()
        {
            XmlDocument soapEnvelop = new XmlDocument();
            soapEnvelop.LoadXml(
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:vs=\"http://vs.mju.si/\">\r\n" +
                "   <soap:Header />\r\n" +
                "   <soap:Body>\r\n" +
                "      <vs:ping>\r\n" +
                "         <value>1</value>\r\n" +
                "      </vs:ping>\r\n" +
                "   </soap:Body>\r\n" +
                "</soap:Envelope>\r\n"
            );
            return soapEnvelop;
        }

        /// <summary>
        /// Maps the STS URL's environment to a deployment address for the application. With no URL
        /// or no match it returns an empty string and logs an error, and the request is still built
        /// with that empty address.
        /// </summary>
        private static string GetServiceProviderAddress(Application application)
        {
            string serviceUrl = string.Empty;

            if (IKConfig.Konfiguracija.UrlVarnostnaShema != null)
            {
                if (IKConfig.Konfiguracija.UrlVarnostnaShema.ToLower().Contains(ProductionUrl))
                    serviceUrl = IKConfig.Deployments[new AppEnvironment { Application = application, Environment = Model.Environment.Production }];
                else if (IKConfig.Konfiguracija.UrlVarnostnaShema.ToLower().Contains("sts-test.example"))
                    serviceUrl = IKConfig.Deployments[new AppEnvironment { Application = application, Environment = Model.Environment.Test }];
                else if (IKConfig.Konfiguracija.UrlVarnostnaShema.ToLower().Contains("sts-test.example"))
                    serviceUrl = IKConfig.Deployments[new AppEnvironment { Application = application, Environment = Model.Environment.Development }];
            }

            if (serviceUrl != string.Empty)
            {
                Log.Info($"Querying VS for service: {serviceUrl}");
            }
            else
            {
                Log.Error("Unrecognized VS URL in configuration while generating VS request.");
            }

            return serviceUrl;
        }

        /// <summary>
        /// These prefixes serve only the XPaths in this class; matching is by namespace URI, so the
        /// response may use any prefixes of its own.
        /// </summary>
        private XmlNamespaceManager PrepareNamespaceManager(XmlDocument xmlDoc)
        {
            XmlNamespaceManager nm2 = new XmlNamespaceManager(xmlDoc.NameTable);
            nm2.AddNamespace("SOAP-ENV", "http://schemas.xmlsoap.org/soap/envelope/");
            nm2.AddNamespace("wst", "http://docs.oasis-open.org/ws-sx/ws-trust/200512");
            nm2.AddNamespace("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");
            nm2.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            nm2.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");
            nm2.AddNamespace("ns2", "http://vs.mju.si/");

            return nm2;
        }

        /// <summary>
        /// Reads every roleWithBPI value and keeps the roles whose BPI equals the login
        /// institution's IdBPI. The pharmacist flag is set if the dispensing role appears for any
        /// institution, but the nurse-administrator flag only for the login institution. Throws on
        /// an unknown format version and when no role remains.
        /// </summary>
        private List<string> ParseUserRolesFromSamlAssertion(XmlDocument saml, XmlNamespaceManager namespaceManager, Institucija institucija)
        {

            if (saml == null)
            {
                throw new Exception("Empty SAML token.");
            }

            // Role filtering needs the login BPI; a null institution or empty BPI throws before
            // the flags are reset.
            if (institucija == null || string.IsNullOrEmpty(institucija.IdBPI))
            {
                throw new Exception("Login institution is null or institution BPI is empty.");
            }

            List<string> userRoles = new List<string>();
            // Assigning through the properties and then clearing the Set flags returns both values
            // to "not known" before parsing; a matching role below sets a value and its flag
            // together.
            Farmacevt = false;
            farmacevtSet = false;
            SestraAdministrator = false;
            sestraAdministratorSet = false;

            // The version defaults to "1.0" when the token carries no format attribute.
            string roleFormatVersion = GetSamlRoleFormatVersion(saml, namespaceManager);

            XmlNodeList bpiRoleNodes = saml.SelectNodes("/saml:Assertion/saml:AttributeStatement/saml:Attribute[@Name = \"roleWithBPI\"]/saml:AttributeValue", namespaceManager);

            switch (roleFormatVersion)
            {
                case "1.0":
                    foreach (XmlNode bpiRoleNode in bpiRoleNodes)
                    {
                        // Format 1.0 is "BPI|role", split into at most two parts so that a role
                        // containing '|' stays whole. With login BPI X1, "X1|ROLE_A" adds ROLE_A
                        // and "X2|ROLE_A" is only logged. A value without '|' gives one part, and
                        // parts[1] throws IndexOutOfRangeException.
                        string[] parts = bpiRoleNode.InnerText.Split(new char[] { '|' }, 2);

                        if (parts[1] == VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString())
                        {
                            Farmacevt = true;
                        }

                        if (parts[0] == institucija.IdBPI)
                        {
                            if (parts[1] == VSPraviceEnum.SESTRA_ADMINISTRATOR_ZDRAVSTVENE_USTANOVE.ToString()) SestraAdministrator = true;
                            userRoles.Add(parts[1]);
                            Log.Info($"User role (for LOGIN organization {institucija.IdBPI}): {parts[1]}");
                        }
                        else
                        {
                            Log.Info($"User role (for organization {parts[0]}): {parts[1]}");
                        }
                    }
                    // This count is the number of attribute values, including those for other
                    // institutions.
                    Log.Info($"User roles count (all organizations): {bpiRoleNodes.Count}");
                    break;
                case "2.0":
                    var count = 0;
                    foreach (XmlNode bpiRoleNode in bpiRoleNodes)
                    {
                        // Format 2.0 is "role|BPI1|BPI2|...", with the role first and then every
                        // institution it applies to. With login BPI X1, "ROLE_A|X1|X2" adds ROLE_A
                        // once, logs X2 and adds 2 to count.
                        string[] parts = bpiRoleNode.InnerText.Split(new char[] { '|' });
                        // The pharmacist check uses the role of every value, whatever institutions
                        // follow it.
                        if (parts[0] == VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString())
                        {
                            Farmacevt = true;
                        }

                        // GetUpperBound(0) equals Length - 1, the number of BPIs after the role; a
                        // value without '|' adds 0 and the loop skips it.
                        count = count + parts.GetUpperBound(0);
                        for (var i = 1; i <= parts.GetUpperBound(0); i++)
                        {
                            // A role whose value lists the login BPI twice is added twice, because
                            // the list is not deduplicated.
                            if (parts[i] == institucija.IdBPI)
                            {
                                if (parts[0] == VSPraviceEnum.SESTRA_ADMINISTRATOR_ZDRAVSTVENE_USTANOVE.ToString()) SestraAdministrator = true;
                                userRoles.Add(parts[0]);
                                Log.Info($"User role (for LOGIN organization {institucija.IdBPI}): {parts[0]}");
                            }
                            else
                            {
                                Log.Info($"User role (for organization {parts[i]}): {parts[0]}");
                            }
                        }
                    }
                    Log.Info($"User roles count (all organizations): {count}");
                    break;
                default:
                    // An unknown version throws, which also stops Authenticate before IDsBPI and
                    // the expiry are parsed.
                    throw new Exception($"Unknown SAML token BPI role format version: {roleFormatVersion}.");
            }

            Log.Info($"User roles count (login organization only): {userRoles.Count}");
            // Throws with code InstitutionNotAuthorized, so Authenticate cannot finish with an
            // empty role list.
            if (userRoles.Count == 0)
            {
                throw new SplosnaIzjema($"Za organizacijo BPI = '{institucija.IdBPI}' niste pooblaščeni.", "InstitutionNotAuthorized", null);
            }

            return userRoles;
        }

        /// <summary>
        /// Reads the first bpiRoleFormat value as text; any value other than "1.0" or "2.0" makes
        /// role parsing throw.
        /// </summary>
        private string GetSamlRoleFormatVersion(XmlDocument saml, XmlNamespaceManager namespaceManager)
        {
            XmlNode roleFormatNode = saml.SelectSingleNode("/saml:Assertion/saml:AttributeStatement/saml:Attribute[@Name = \"bpiRoleFormat\"]/saml:AttributeValue", namespaceManager);
            if (roleFormatNode != null)
            {
                return roleFormatNode.InnerText;
            }
            else
            {
                return "1.0";
            }
        }
        /// <summary>
        /// This parser and the next two each take the first value of one attribute and return an
        /// empty string when the attribute is missing, never null; extra values are ignored.
        /// </summary>
        private string ParseUserBPIFromSamlAssertion(XmlDocument saml, XmlNamespaceManager namespaceManager)
        {

            if (saml == null)
            {
                throw new Exception("Empty SAML token.");
            }

            XmlNodeList attributes = saml.SelectNodes("/saml:Assertion/saml:AttributeStatement/saml:Attribute[@Name = \"IdBPI\"]/saml:AttributeValue", namespaceManager);
            string idBPI = attributes.Count > 0 ? attributes[0].InnerText : string.Empty;
            Log.Info($"User BPI in SAML assertion: {idBPI}");
            return idBPI;
        }

        private string ParseUserIDFromSamlAssertion(XmlDocument saml, XmlNamespaceManager namespaceManager)
        {
            if (saml == null)
            {
                throw new Exception("Empty SAML token.");
            }

            XmlNodeList attributes = saml.SelectNodes("/saml:Assertion/saml:AttributeStatement/saml:Attribute[@Name = \"id\"]/saml:AttributeValue", namespaceManager);
            string id = attributes.Count > 0 ? attributes[0].InnerText : string.Empty;
            Log.Info($"User ID in SAML assertion: {id}");
            return id;
        }

        private string ParseUserNameFromSamlAssertion(XmlDocument saml, XmlNamespaceManager namespaceManager)
        {
            if (saml == null)
            {
                throw new Exception("Empty SAML token.");
            }

            XmlNodeList attributes = saml.SelectNodes("/saml:Assertion/saml:AttributeStatement/saml:Attribute[@Name = \"name\"]/saml:AttributeValue", namespaceManager);
            string name = attributes.Count > 0 ? attributes[0].InnerText : string.Empty;
            Log.Info($"User name in SAML assertion: {name}");
            return name;
        }

        /// <summary>
        /// Collects distinct institution BPIs from all roleWithBPI values, skipping empty entries
        /// and the literal "null" in any letter case. In format 2.0, "ROLE_A|X1|null|X1" gives
        /// [X1]. An unknown format version matches no case and yields an empty list.
        /// </summary>
        private List<string> ParseUserInstitutionsIdBPISamlAssertion(XmlDocument saml, XmlNamespaceManager namespaceManager)
        {
            List<string> bpis = new List<string>();

            if (saml == null)
            {
                throw new Exception("Empty SAML token.");
            }

            XmlNodeList bpiRoleNodes = saml.SelectNodes("/saml:Assertion/saml:AttributeStatement/saml:Attribute[@Name = \"roleWithBPI\"]/saml:AttributeValue", namespaceManager);

            string roleFormatVersion = GetSamlRoleFormatVersion(saml, namespaceManager);

            switch (roleFormatVersion)
            {
                case "1.0":
                    foreach (XmlNode bpiRoleNode in bpiRoleNodes)
                    {
                        string[] parts = bpiRoleNode.InnerText.Split(new char[] { '|' }, 2);
                        // Format 1.0 takes only the BPI before the first '|'; unlike role parsing,
                        // a value without '|' works here because only parts[0] is read.
                        if (!string.IsNullOrEmpty(parts[0]) && !parts[0].ToLower().Equals("null") && !bpis.Contains(parts[0]))
                        {
                            bpis.Add(parts[0]);
                        }
                    }
                    break;
                case "2.0":
                    foreach (XmlNode bpiRoleNode in bpiRoleNodes)
                    {
                        string[] parts = bpiRoleNode.InnerText.Split(new char[] { '|' });
                        // Copy the source array into the destination array.
                        string[] ipisParts = new string[parts.Length - 1];
                        // Copies everything after the role; a value without '|' gives a
                        // zero-length array and contributes nothing.
                        Array.Copy(parts, 1, ipisParts, 0, ipisParts.Length);
                        foreach (string part in ipisParts)
                        {
                            if (!string.IsNullOrEmpty(part) && !part.ToLower().Equals("null") && !bpis.Contains(part))
                            {
                                bpis.Add(part);
                            }
                        }
                    }
                    break;
            }
            // The order of the list follows the first appearance of each BPI in the token.
            return bpis;
        }
        #endregion

    }

}
