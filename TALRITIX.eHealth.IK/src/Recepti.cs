/*
 * Exposes prescription-package and medicine-dispensing operations to COM clients: preparing,
 * visualizing, signing, submitting, cancelling and rejecting documents, and querying, searching
 * and messaging. Most typed methods pass up to three lambdas to Execution.ExecuteAndHandleErrors:
 * one produces a raw result, one maps that result onto the typed response, and one holds the
 * security and validation checks. They usually take a fresh IOperations proxy from
 * OperationsFactory. Nearly every typed method has an XML twin that deserializes its input, calls
 * the typed method and serializes the response. Two static caches are shared by all instances and
 * are cleared after submissions and cancellations. Five XSLT transforms load lazily per instance
 * and are dropped whenever the configuration changes.
 */
using TALRITIX.eHealth.IK.conversationService;
using TALRITIX.eHealth.IK.DigSig;
using TALRITIX.eHealth.IK.DigSig.PinCaching;
using TALRITIX.eHealth.IK.Documents;
using TALRITIX.eHealth.IK.Documents.Readers.eRecepti;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.IKServer;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Dokumenti;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.External;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.QueryService;
using TALRITIX.eHealth.IK.Transform;
using TALRITIX.eHealth.IK.VarnostnaShema;
using TALRITIX.eHealth.IK.Vmesniki;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

namespace TALRITIX.eHealth.IK
{

    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach the members only through the implemented
    /// IRecepti interface. The fixed Guid keeps the class identity the same across builds, so
    /// registered clients keep finding it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("961357F5-C3C2-41F0-B33B-BF493B33615D")]
    public class Recepti : IRecepti
    {
        /// <summary>
        /// Runs once per AppDomain, before the class is first used, so every instance sees the
        /// registration.
        /// </summary>
        static Recepti()
        {
            // After this, WebRequest.Create hands any URI with the "uuid" scheme to
            // UuidRequestCreator instead of failing with an unknown-prefix error.
            WebRequest.RegisterPrefix("uuid", new UuidRequestCreator());
        }

        /// <summary>
        /// Set only through the internal constructor; the public constructor passes false. When
        /// true, VrniPaketReceptov, VrniRecept, VrniIzdanoZdravilo and PripraviDokument call the
        /// injected adapters directly and map only an Id from the raw result, skipping caching and
        /// security checks.
        /// </summary>
        private readonly bool testMode;

        /// <summary>
        /// The adapters are stored only to be handed to OperationsFactory.GetOperationsProxy on
        /// each call. The factory, not this class, decides which of them a proxy uses.
        /// </summary>
        private readonly IPrescribeService prescribeServiceAdapter;
        private readonly IDispenseService dispenseServiceAdapter;
        private readonly IQueryService queryServiceAdapter;
        private readonly IConversationService conversationServiceAdapter;

        /// <summary>
        /// Holds the login session: client certificate, roles, institution, BPI identifiers and
        /// SAML token validity. SecurityPrecondition and the document preparation steps read these
        /// values on almost every operation.
        /// </summary>
        private readonly IVarnostnaShema varnostnaShema;

        /// <summary>
        /// Reused across calls and reset at the start of each timed signing flow. It times the span
        /// from before visualization to just before the signature dialog opens, so the time the
        /// user spends in the dialog is not counted.
        /// </summary>
        private readonly Stopwatch stopwatch;

        /// <summary>
        /// Each transform stays null until InitTransformation loads it for its document kind. After
        /// that it is reused until ResetTransformations nulls it again.
        /// </summary>
        private XslCompiledTransform paketReceptovTransform;
        private XslCompiledTransform razveljavitevPaketaReceptovTransform;
        private XslCompiledTransform izdajaTransform;
        private XslCompiledTransform razveljavitevIzdajeTransform;
        private XslCompiledTransform zavrnitevPaketaReceptovTransform;

        /// <summary>
        /// A single static logger for the class. The constructor temporarily changes its level, so
        /// that change affects logging from every instance while the constructor runs.
        /// </summary>
        private static readonly log4net.ILog Log = Logger.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static, so it is shared by every Recepti instance in the process. It is keyed by
        /// prescribed-item id, and VrniRecept stores one PrescriptionInfo under the id of every
        /// item in that package.
        /// </summary>
        private static readonly Helpers.Cache<PrescriptionInfo> PrescriptionInfoCache = new Helpers.Cache<PrescriptionInfo>();
        /// <summary>
        /// Keyed by package id. VrniPaketReceptov fills it, and a successful dispensing submission
        /// in OddajDokument clears it completely.
        /// </summary>
        private static readonly Helpers.Cache<Model.PaketReceptovCacheItem> PaketiReceptovCache = new Helpers.Cache<Model.PaketReceptovCacheItem>();

        /// <summary>
        /// COM creates objects through a public parameterless constructor. This one wires the real
        /// service adapters and a VarnostnaShema for ERecepti, with test mode off.
        /// </summary>
        public Recepti()
            : this(false, new DispenseServiceAdapter(), new PrescribeServiceAdapter(), new QueryServiceAdapter(), new ConversationServiceAdapter(), new VarnostnaShema.VarnostnaShema(Model.Application.ERecepti))
        {
        }

        /// <summary>
        /// Lets tests inject adapters and a security scheme. Besides storing the dependencies, it
        /// subscribes to configuration changes in remote sessions, logs assembly versions at full
        /// verbosity, and initializes PIN caching.
        /// </summary>
        internal Recepti(bool testMode, IDispenseService dispenseServiceAdapter, IPrescribeService prescribeServiceAdapter, IQueryService queryServiceAdapter, IConversationService conversationServiceAdapter, IVarnostnaShema varnostnaShema)
        {
            this.testMode = testMode;

            this.dispenseServiceAdapter = dispenseServiceAdapter;
            this.prescribeServiceAdapter = prescribeServiceAdapter;
            this.queryServiceAdapter = queryServiceAdapter;
            this.conversationServiceAdapter = conversationServiceAdapter;

            this.varnostnaShema = varnostnaShema;

            // Created here once and never replaced. The timed signing flows only reset, start and
            // stop it.
            this.stopwatch = new Stopwatch();

            // In a remote session, configuration changes must reach the remote server. The handler
            // is static, so the subscription does not capture this instance.
            if (OperationsHelper.RunningRemote())
            {
                IKConfig.OnConfigurationChanged += IKConfig_OnConfigurationChanged;
            }

            // The cast exposes a settable Level, which the ILog interface lacks. The old level is
            // saved so the finally block can restore it.
            var logger = (log4net.Repository.Hierarchy.Logger)Log.Logger;
            var restoreLevel = logger.Level;
            // Forcing Level.All makes the startup details below appear in the log whatever
            // threshold is configured. The finally block restores the saved level even if
            // PinCachingUtils.Initialize throws.
            logger.Level = log4net.Core.Level.All;
            try
            {
                Log.Info("Recepti");

                // The assembly details are diagnostic only. Any failure while reading them is
                // logged, and construction continues.
                try
                {
                    // Guards each step of the property chain, so a missing name or version skips
                    // that log line instead of throwing.
                    if (Assembly.GetExecutingAssembly() != null && Assembly.GetExecutingAssembly().GetName() != null)
                    {
                        if (Assembly.GetExecutingAssembly().GetName().Version != null)
                        {
                            Log.Info(Assembly.GetExecutingAssembly().GetName().Name + ", " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                        }
                        Log.Info(Assembly.GetExecutingAssembly().GetName().Name + ", " + new FileInfo(Assembly.GetExecutingAssembly().Location).LastWriteTime.ToString());
                    }

                    // Assembly.GetEntryAssembly returns null when the managed code is hosted by an
                    // unmanaged process, as with a COM client. In that case the host's name and
                    // version are skipped.
                    if (Assembly.GetEntryAssembly() != null && Assembly.GetEntryAssembly().GetName() != null)
                    {
                        if (Assembly.GetEntryAssembly().GetName().Version != null)
                        {
                            Log.Info(Assembly.GetEntryAssembly().GetName().Name + ", " + Assembly.GetEntryAssembly().GetName().Version.ToString());
                        }
                        Log.Info(Assembly.GetEntryAssembly().GetName().Name + ", " + new FileInfo(Assembly.GetEntryAssembly().Location).LastWriteTime.ToString());
                    }

                    // FileVersionInfo.GetVersionInfo needs a file path, and Location is empty for
                    // assemblies loaded from a byte array. An empty Location therefore skips the
                    // product-version line.
                    if (Assembly.GetExecutingAssembly() != null && Assembly.GetExecutingAssembly().GetName() != null && !string.IsNullOrEmpty(Assembly.GetExecutingAssembly().Location))
                    {
                        var vInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                        Log.Info(Assembly.GetExecutingAssembly().GetName().Name + ", " + vInfo.ProductVersion);
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Logiranje osnovnih IKLib informacij je bilo neuspešno: ", e);
                }

                // The remote-session check and the client address go into the startup log while
                // the level is still forced to All.
                if (OperationsHelper.RunningRemote())
                {
                    Log.Info("Remote session detected.");
                    Log.Info("Client IP: " + OperationsHelper.GetClientAddress());
                }

                // Runs on every construction, inside the try, so its own log output also appears
                // at full verbosity.
                Log.Info("Initializing PinCaching.");
                PinCachingUtils.Initialize();
            }
            finally
            {
                // Restores the saved threshold, so the forced level lasts only for this
                // constructor.
                logger.Level = restoreLevel;
            }
        }

        /// <summary>
        /// The transforms are dropped before the new environment is applied, so the next
        /// visualization reloads its XSLT from the new environment's URLs. The reset happens even
        /// when ConfigCommon then fails.
        /// </summary>
        public Odgovor KonfigurirajOkolje(string okolje)
        {
            ResetTransformations();
            return ConfigCommon.KonfigurirajOkolje(okolje);
        }

        /// <summary>
        /// Same reset-then-delegate order as KonfigurirajOkolje, for a full configuration string.
        /// </summary>
        public Odgovor Konfiguriraj(string konfiguracija)
        {
            ResetTransformations();
            return ConfigCommon.Konfiguriraj(konfiguracija);
        }

        /// <summary>
        /// Not wrapped in ExecuteAndHandleErrors, so exceptions from the proxy reach the caller
        /// directly. SecurityPrecondition also calls this method to log in again after the SAML
        /// token has expired.
        /// </summary>
        public Odgovor Login(string b64EncodedCertPublicKey, Model.Enum.S35VirCertifikata virCertifikata, Institucija institucija)
        {
            Log.Info("Entering method...");

            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
            // An existing session is always ended first, so a second Login replaces the previous
            // identity and does not add to it. The Logout response is ignored.
            iKServiceOperations.Logout();

            return iKServiceOperations.Login(b64EncodedCertPublicKey, virCertifikata, institucija);
        }

        /// <summary>
        /// True only for the KDP and NDP certificate sources; every other S35VirCertifikata value
        /// gives false.
        /// </summary>
        private static bool GetCertificateFromPK(Model.Enum.S35VirCertifikata certificateSource)
        {
            return certificateSource == Model.Enum.S35VirCertifikata.KDP || certificateSource == Model.Enum.S35VirCertifikata.NDP;
        }

        /// <summary>
        /// Fetches the pending security-scheme messages for the certificate and processes each one.
        /// A message that needs a signature is sent back once processed. Returns true only when
        /// every message ends up processed.
        /// </summary>
        private bool HandleUserMessages(string b64EncodedCertPublicKey, X509Certificate2 pkCertificate)
        {
            List<VSMessage> messages = varnostnaShema.GetUserMessages(b64EncodedCertPublicKey, Model.Application.ERecepti);

            // A null list means there is nothing to do, so the method returns true. An empty list
            // also returns true, because All over no elements is true.
            if (messages != null)
            {
                foreach (VSMessage message in messages)
                {
                    try
                    {
                        message.Process(b64EncodedCertPublicKey, pkCertificate, Model.Application.ERecepti);

                        // Only a message that both processed successfully and asks for a signature
                        // is submitted back.
                        if (message.Processed && message.RequireSignature)
                        {
                            varnostnaShema.SubmitSignedMessage(b64EncodedCertPublicKey, message);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one message does not stop the loop. It is logged and the
                        // message is marked not processed, which makes the final All return false.
                        Log.Error("Error processing user message " + message.Id + ": " + e.Message);
                        message.SetNonProcessed();
                    }
                }

                return messages.All(message => { return message.Processed; });
            }

            return true;
        }

        /// <summary>
        /// Like Login, not wrapped in ExecuteAndHandleErrors. SecurityPrecondition checks its
        /// Status before logging in again.
        /// </summary>
        public Odgovor Logout()
        {
            Log.Info("Entering method...");

            return OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter).Logout();
        }

        /// <summary>
        /// Opens the certificate picker GUI. The selected certificate's raw bytes are returned
        /// Base64-encoded so they can be passed back to Login as b64EncodedCertPublicKey.
        /// </summary>
        public IzbiraCertifikataOdgovor IzbiraCertifikata()
        {
            return Execution.ExecuteAndHandleErrors<IzbiraCertifikataOdgovor>(() =>
            {
                return DigSigHelper.SelectCertificateGUI(Model.Application.ERecepti);
            },
            (cert, odg) =>
            {
                if (cert != null)
                {
                    odg.Base64RawData = Convert.ToBase64String((cert as X509Certificate2).RawData);
                }
                else
                {
                    // A null selection, for example when the user closes the picker, throws so the
                    // response carries an error and no empty certificate.
                    throw new Model.Izjeme.SplosnaIzjema("Digitalno potrdilo ni izbrano.");
                }
            });
        }


        /// <summary>
        /// Reports the session state without throwing. A clean "not logged in" is treated as a
        /// valid answer, and any other failure becomes Napaka.
        /// </summary>
        public VrniStatusPrijaveOdgovor VrniStatusPrijave()
        {
            try
            {
                X509Certificate2 clientCertificate = varnostnaShema.GetClientCertificate();
                // The return value is discarded. The call is here so that a missing or broken
                // session surfaces as an exception before the response is built.
                varnostnaShema.GetUserRoles();

                return new VrniStatusPrijaveOdgovor
                {
                    Status = Model.Enum.S11StatusOperacije.OK,
                    JePrijavljen = clientCertificate != null,
                    IdBPI = varnostnaShema.VrniIdBPI(),
                    Id = varnostnaShema.VrniId(),
                    Name = varnostnaShema.VrniNaziv(),
                    B64EncodedClientCert = varnostnaShema.B64EncodedClientCert,
                    IsFarmacevt = varnostnaShema.IsFarmacevt(),
                    IsSestraAdministrator = varnostnaShema.IsSestraAdministrator()
                };
            }
            catch (Model.Izjeme.SplosnaIzjema e)
            {
                Log.Error(e.Message);
                // The code "UserNotLoggedIn" maps to Status OK with JePrijavljen false, so callers
                // can poll this method before login without getting an error. Any other
                // SplosnaIzjema gives Napaka.
                return new VrniStatusPrijaveOdgovor { Status = e.Code == "UserNotLoggedIn" ? Model.Enum.S11StatusOperacije.OK : Model.Enum.S11StatusOperacije.Napaka, JePrijavljen = false };
            }
            catch (Exception e)
            {
                // Non-SplosnaIzjema failures give Napaka with JePrijavljen left at its default.
                Log.Error(e.Message);
                return new VrniStatusPrijaveOdgovor { Status = Model.Enum.S11StatusOperacije.Napaka };
            }
        }


        /// <summary>
        /// Builds the URL of the form for requesting access rights. The host comes from
        /// GetVSAddress, and the user type comes from zdravnik: true gives ZDRAVNIK, false gives
        /// FARMACEVT.
        /// </summary>
        public VrniUrlZaOddajoVlogeOdgovor VrniUrlZaOddajoVloge(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso, bool zdravnik)
        {
            string vsAddress = GetVSAddress();
            // Example: zdravnik false and only email "a@b" set gives the base URL with
            // predefinedUserType=FARMACEVT followed by "&preEmail=a@b".
            string url = string.Format("https://{0}/VS.web/prosnjaDodelPrav?predefinedUserType={1}", vsAddress, zdravnik ? "ZDRAVNIK" : "FARMACEVT");
            // Each optional field is appended only when non-empty, always in the order BPI,
            // organisation BPI, email, phone, EMSO. Values are appended as given.
            if (!string.IsNullOrEmpty(zdravstveniDelavecBPI))
                url = url + "&preBPI=" + zdravstveniDelavecBPI;
            if (!string.IsNullOrEmpty(institucijaBPI))
                url = url + "&preOrgBPI=" + institucijaBPI;
            if (!string.IsNullOrEmpty(email))
                url = url + "&preEmail=" + email;
            if (!string.IsNullOrEmpty(tel))
                url = url + "&preTel=" + tel;
            if (!string.IsNullOrEmpty(emso))
                url = url + "&preEMSO=" + emso;

            return new VrniUrlZaOddajoVlogeOdgovor { Status = Model.Enum.S11StatusOperacije.OK, Url = url };
        }

        /// <summary>
        /// Chooses between two known hosts by a case-insensitive substring match on the configured
        /// security-scheme URL. The first check that matches wins.
        /// </summary>
        private static string GetVSAddress()
        {
            if(IKConfig.Konfiguracija.UrlVarnostnaShema != null)
            {
                if (IKConfig.Konfiguracija.UrlVarnostnaShema.ToLower().Contains("services.health.example"))
                    return "services.health.example";
                if (IKConfig.Konfiguracija.UrlVarnostnaShema.ToLower().Contains("services-test.health.example"))
                    return "services-test.health.example";
            }

            // Used when the URL is null or matches neither host, so the first host is the default.
            return "services.health.example"; //privzeta vrednost
        }


        /// <summary>
        /// Sends the package to the server's prepare operation and returns the package as the
        /// server completed it. The check lambda requires the ODDAJA_RECEPTA right, fills in a
        /// missing doctor BPI from the session, and validates the package.
        /// </summary>
        public PripraviPaketReceptovOdgovor PripraviPaketReceptov(PaketReceptov paketReceptov)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<PripraviPaketReceptovOdgovor>(() =>
            {
                // In test mode only the package Id is sent to the adapter. Otherwise the full XML
                // from ToHL7String is sent through the proxy, and ExecuteOperationCDA turns
                // backend E-type warnings into an exception.
                return PripraviDokument(S01TipDokumenta.PaketReceptov, paketReceptov);
            },
            (result, odg) =>
            {
                // A null wrapper or an empty cdadocument leaves PaketReceptov unset in the
                // response and raises no error.
                if (result != null && !string.IsNullOrEmpty((result as CDAWrapper).cdadocument))
                {
                    // The returned CDA is parsed back into the model, so server-assigned values
                    // reach the caller.
                    XmlReaderBase reader = DocumentFactoryRecepti.CreateReader((result as CDAWrapper).cdadocument);
                    odg.PaketReceptov = reader.GetPaketReceptov();
                }
            },
            () =>
            {
                // The right is checked before PrepareDocument and ValidateDocument, so a user
                // without it never has their document modified or validated.
                SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());

                // Must run before ValidateDocument, because validation compares the doctor's BPI
                // with the session BPI and this step fills it when it is empty.
                PrepareDocument(paketReceptov, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI());
                ValidateDocument(paketReceptov, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI(), false);
            });
        }

        /// <summary>
        /// Renders the package for display through the cached XSLT. No security precondition is
        /// attached, so this works without the prescribing right.
        /// </summary>
        public VizualizacijaOdgovor VizualizacijaPaketaReceptov(PaketReceptov paketReceptov)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<VizualizacijaOdgovor>(() =>
            {
                // ToHL7String is also what gets signed and submitted, so the display comes from
                // the same XML the user will sign.
                XmlReader inputReader = XmlReader.Create(new StringReader(ToHL7String(paketReceptov)));
                StringBuilder resultBuilder = new StringBuilder();
                XmlWriter writer = XmlWriter.Create(resultBuilder);

                // Must come before paketReceptovTransform is used, because the field stays null
                // until this loads it.
                InitTransformation(VrstaTransformacije.PaketReceptov);

                XsltArgumentList arguments = new XsltArgumentList();
                // The transform receives this helper object under the "urn:XsltHelperExtensionObj"
                // namespace. An XSLT that calls functions in that namespace fails without it.
                arguments.AddExtensionObject("urn:XsltHelperExtensionObj", new XsltHelper());

                paketReceptovTransform.Transform(inputReader, arguments, writer);
                // Closing the writer flushes any buffered output into resultBuilder. Reading the
                // builder before this could return truncated text.
                writer.Close();

                return resultBuilder.ToString();
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Vizualizacija = result.ToString();
                }
            }
            );
        }

        /// <summary>
        /// Submits the package. The false for podpisZahtevan has no effect here, because the
        /// package branch of OddajDokument always requires a signature.
        /// </summary>
        public OddajaDokumentaOdgovor OddajPaketReceptov(PaketReceptov paketReceptov, string podpis)
        {
            Log.Info("Entering method...");

            return OddajDokument(S01TipDokumenta.PaketReceptov, paketReceptov, podpis, false);
        }

        /// <summary>
        /// The public parameter order is reason then signature, while RazveljaviDokument takes
        /// signature then reason. Keep the order when editing this call.
        /// </summary>
        public OddajaDokumentaOdgovor RazveljaviPaketReceptov(PaketReceptov paketReceptov, string razlog, string podpis)
        {
            Log.Info("Entering method...");

            return RazveljaviDokument(S01TipDokumenta.PaketReceptov, paketReceptov, podpis, razlog);
        }

        /// <summary>
        /// Same parameter reordering as RazveljaviPaketReceptov, for the reject flow.
        /// </summary>
        public OddajaDokumentaOdgovor ZavrniPaketReceptov(PaketReceptov paketReceptov, string razlog, string podpis)
        {
            Log.Info("Entering method...");

            return ZavrniDokument(S01TipDokumenta.PaketReceptov, paketReceptov, podpis, razlog);
        }

        /// <summary>
        /// Returns a package by id with its document and, when requested, its signature. The
        /// non-test path first tries PaketiReceptovCache and on a miss queries the server and
        /// stores the parsed result.
        /// </summary>
        public VrniPaketReceptovOdgovor VrniPaketReceptov(string paketReceptovId, bool vrniPodpis)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { paketReceptovId });

            // In test mode the raw result's ToString() becomes the package Id, and nothing is
            // parsed, cached or checked.
            if (testMode)
            {
                return Execution.ExecuteAndHandleErrors<VrniPaketReceptovOdgovor>(() =>
                {
                    return VrniDokument(S01TipDokumenta.PaketReceptov, paketReceptovId, vrniPodpis);
                },
                (result, odgovor) =>
                {
                    if (result != null)
                    {
                        odgovor.PaketReceptov = new PaketReceptov
                        {
                            Id = result.ToString()
                        };
                    }
                });
            }
            else
            {
                // Captured by both lambdas. The producer sets it, and the mapper uses it to know
                // whether result is a cache item or a PrescriptionInfo.
                bool fromCache = false;
                return Execution.ExecuteAndHandleErrors<VrniPaketReceptovOdgovor>(() =>
                {
                    if (PaketiReceptovCache != null)
                    {
                        // A hit skips the server query. When a signature is requested, an entry
                        // stored without one is not used, and the package is fetched again.
                        Model.PaketReceptovCacheItem cacheItem = PaketiReceptovCache.Get(paketReceptovId);
                        if (cacheItem != null && (!vrniPodpis || !string.IsNullOrEmpty(cacheItem.CDASignature)))
                        {
                            fromCache = true;
                            return cacheItem;
                        }
                    }

                    return VrniDokument(S01TipDokumenta.PaketReceptov, paketReceptovId, vrniPodpis);
                },
                (result, odgovor) =>
                {
                    // A cache hit copies the stored model, document and decoded signature without
                    // parsing anything again.
                    if (fromCache)
                    {
                        Log.Debug($"Retrieved package {paketReceptovId} from cache.");

                        odgovor.PaketReceptov = (result as Model.PaketReceptovCacheItem).PaketReceptov;
                        odgovor.Podpis = (result as Model.PaketReceptovCacheItem).CDASignature;
                        odgovor.Dokument = (result as Model.PaketReceptovCacheItem).CDADocument;
                    }
                    else
                    {
                        // On a miss a null result or an empty cda is treated as "document does not
                        // exist", with the id attached to the error.
                        if (result != null && !string.IsNullOrEmpty((result as PrescriptionInfo).cda))
                        {
                            // The reader gets both the CDA and the prescription metadata. The
                            // metadata is how values outside the CDA reach the parsed package.
                            XmlReaderBase reader = DocumentFactoryRecepti.CreateReader((result as PrescriptionInfo).cda, (result as PrescriptionInfo).PrescriptionMetadata);
                            odgovor.PaketReceptov = reader.GetPaketReceptov();
                            // The server returns the signature Base64-encoded. It is decoded here,
                            // so cache entries and responses hold the decoded form.
                            odgovor.Podpis = (result as PrescriptionInfo).cdaSignature.FromBase64String();
                            odgovor.Dokument = (result as PrescriptionInfo).cda;

                            if (PaketiReceptovCache != null)
                            {
                                var paketReceptovCacheItem = new Model.PaketReceptovCacheItem
                                {
                                    PaketReceptov = odgovor.PaketReceptov,
                                    CDADocument = odgovor.Dokument,
                                    CDASignature = odgovor.Podpis
                                };
                                // Stores whatever was fetched, so an entry stored when vrniPodpis
                                // was false has no signature. The lookup above then refetches on a
                                // later request that asks for one.
                                PaketiReceptovCache.AddToCache(paketReceptovId, paketReceptovCacheItem);
                            }
                        }
                        else
                        {
                            throw new Model.Izjeme.SplosnaIzjema("Dokument ne obstaja.", paketReceptovId);
                        }
                    }

                },
                () =>
                {
                    // Either right is enough, because SecurityPrecondition accepts the first grant
                    // the user holds. Both pharmacists and prescribers can read packages.
                    SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString(), VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                });
            }
        }

        /// <summary>
        /// Returns one prescribed item by its id. The server is asked only on a cache miss, and it
        /// returns the whole package containing the item.
        /// </summary>
        public VrniReceptOdgovor VrniRecept(string predpisZdravilaId)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { predpisZdravilaId });

            // Test mode calls the query adapter directly by item id and wraps only the result's
            // text as the item Id.
            if (testMode)
            {
                return Execution.ExecuteAndHandleErrors<VrniReceptOdgovor>(() =>
                {
                    return ExecuteOperation(queryServiceAdapter.queryPrescriptionByItemId, predpisZdravilaId);
                },
                (result, odgovor) =>
                {
                    odgovor.PredpisanoZdravilo = new PredpisanoZdravilo
                    {
                        Id = result.ToString()
                    };
                });
            }
            else
            {
                bool loadedFromCache = false;
                return Execution.ExecuteAndHandleErrors<VrniReceptOdgovor>(() =>
                {
                    // A hit here may come from a lookup of a different item in the same package,
                    // because the mapper below caches the package under every item id.
                    PrescriptionInfo prescriptionInfo = PrescriptionInfoCache.Get(predpisZdravilaId);
                    loadedFromCache = (prescriptionInfo != null);
                    if (!loadedFromCache)
                    {
                        IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
                        // On a miss the query goes through the proxy by item id.
                        prescriptionInfo = ExecuteOperation(iKServiceOperations.queryPrescriptionByItemId, predpisZdravilaId);
                    }

                    return prescriptionInfo;
                },
                (result, odgovor) =>
                {
                    // A null or empty cda throws "document does not exist" even on a cache hit. A
                    // cached entry without cda therefore never yields an item.
                    if (result == null || string.IsNullOrEmpty((result as PrescriptionInfo).cda))
                    {
                        throw new Model.Izjeme.SplosnaIzjema("Dokument ne obstaja.", predpisZdravilaId);
                    }

                    XmlReaderBase reader = DocumentFactoryRecepti.CreateReader((result as PrescriptionInfo).cda, (result as PrescriptionInfo).PrescriptionMetadata);
                    // The out values are required by the reader's signature but are not used here.
                    string syncCode = null, barCode = null, barCodeOld = null, epSifra = null, epSifraOld = null, izdajaZdraviloID = null;
                    foreach (var pz in reader.GetPrescribedMedicineList(out syncCode, out barCode, out barCodeOld, out epSifra, out epSifraOld, out izdajaZdraviloID))
                    {
                        // When no item matches, PredpisanoZdravilo stays null and no error is
                        // raised. NastaviZdravilaZaPripravo checks for that case explicitly.
                        if (pz.Id == predpisZdravilaId) {
                            odgovor.PredpisanoZdravilo = pz;
                        }

                        // Example: a package with items A, B and C fetched via VrniRecept("B") is
                        // cached under A, B and C. A later VrniRecept("A") then needs no server
                        // call. Cache hits do not re-add.
                        if (!loadedFromCache)
                        {
                            PrescriptionInfoCache.AddToCache(pz.Id, (result as PrescriptionInfo));
                        }
                    }
                },
                () =>
                {
                    SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString(), VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                });
            }
        }

        /// <summary>
        /// Returns one dispensed item by id. It is never cached, so every call asks the server.
        /// </summary>
        public VrniIzdanoZdraviloOdgovor VrniIzdanoZdravilo(string IdIzdanegaZdravila)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { IdIzdanegaZdravila });

            // Test mode calls the query adapter directly and returns only the raw result's text as
            // the Id.
            if (testMode)
            {
                return Execution.ExecuteAndHandleErrors<VrniIzdanoZdraviloOdgovor>(() =>
                {
                    return ExecuteOperation(queryServiceAdapter.queryDispenseByItemId, IdIzdanegaZdravila);
                },
                (result, odgovor) =>
                {
                    odgovor.IzdanoZdravilo = new IzdanoZdravilo
                    {
                        Id = result.ToString()
                    };
                });
            }
            else
            {
                return Execution.ExecuteAndHandleErrors<VrniIzdanoZdraviloOdgovor>(() =>
                {
                    IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
                    return ExecuteOperation(iKServiceOperations.queryDispenseByItemId, IdIzdanegaZdravila);
                },
                (result, odgovor) =>
                {
                    // Missing data is treated as "document does not exist" and carries the
                    // requested id.
                    if (result == null || string.IsNullOrEmpty((result as PrescriptionInfo).cda))
                    {
                        throw new Model.Izjeme.SplosnaIzjema("Dokument ne obstaja.", IdIzdanegaZdravila);
                    }

                    XmlReaderBase reader = DocumentFactoryRecepti.CreateReader((result as PrescriptionInfo).cda, (result as PrescriptionInfo).PrescriptionMetadata);
                    string syncCode = null, barCode = null, barCodeOld = null, epSifra = null, epSifraOld = null, izdajaZdraviloID = null;
                    // The out values the reader produces are not used here.
                    foreach (var iz in reader.GetDispensedMedicineList(out syncCode, out barCode, out barCodeOld, out epSifra, out epSifraOld, out izdajaZdraviloID))
                    {
                        if (iz.Id == IdIzdanegaZdravila)
                        {
                            odgovor.IzdanoZdravilo = iz;
                            // Stops at the first item with the requested id. With no match,
                            // IzdanoZdravilo stays null, which PridobiPodatkeZaRazveljavitev for
                            // dispensing treats as an error.
                            break;
                        }
                    }
                },
                () =>
                {
                    SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString(), VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                });
            }
        }

        /// <summary>
        /// Renders a cancellation. ToHL7String gets stornacija true and the reason, so the display
        /// matches the cancellation XML that will be signed.
        /// </summary>
        public VizualizacijaOdgovor VizualizacijaRazveljavitvePaketaReceptov(PaketReceptov paketReceptov, string razlog)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<VizualizacijaOdgovor>(() =>
            {
                XmlReader inputReader = XmlReader.Create(new StringReader(ToHL7String(paketReceptov, true, razlog)));
                StringBuilder resultBuilder = new StringBuilder();
                XmlWriter writer = XmlWriter.Create(resultBuilder);

                // Uses the package-cancellation transform, loaded lazily like the others.
                InitTransformation(VrstaTransformacije.RazveljavitevPaketaReceptov);

                XsltArgumentList arguments = new XsltArgumentList();
                arguments.AddExtensionObject("urn:XsltHelperExtensionObj", new XsltHelper());

                razveljavitevPaketaReceptovTransform.Transform(inputReader, arguments, writer);
                writer.Close();

                return resultBuilder.ToString();
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Vizualizacija = result.ToString();
                }
            });
        }

        /// <summary>
        /// Renders a rejection. It builds the same stornacija XML with the reason as a cancellation
        /// but applies the rejection transform.
        /// </summary>
        public VizualizacijaOdgovor VizualizacijaZavrnitvePaketaReceptov(PaketReceptov paketReceptov, string razlog)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<VizualizacijaOdgovor>(() =>
            {
                XmlReader inputReader = XmlReader.Create(new StringReader(ToHL7String(paketReceptov, true, razlog)));
                StringBuilder resultBuilder = new StringBuilder();
                XmlWriter writer = XmlWriter.Create(resultBuilder);

                InitTransformation(VrstaTransformacije.ZavrnitevPaketaReceptov);

                XsltArgumentList arguments = new XsltArgumentList();
                arguments.AddExtensionObject("urn:XsltHelperExtensionObj", new XsltHelper());

                zavrnitevPaketaReceptovTransform.Transform(inputReader, arguments, writer);
                writer.Close();

                return resultBuilder.ToString();
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Vizualizacija = result.ToString();
                }
            });
        }

        /// <summary>
        /// Sends a dispensing to the server's prepare operation and returns the server-completed
        /// dispensing. The check lambda requires IZDAJANJE_ZDRAVILA, fills a missing pharmacist
        /// BPI, then validates.
        /// </summary>
        public PripraviIzdajoZdravilaOdgovor PripraviIzdajoZdravila(IzdajaZdravila izdajaZdravila)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<PripraviIzdajoZdravilaOdgovor>(() =>
            {
                return PripraviDokument(S01TipDokumenta.IzdajaZdravila, izdajaZdravila);
            },
            (result, odg) =>
            {
                // An empty returned document leaves IzdajaZdravila unset without raising an error.
                if (result != null && !string.IsNullOrEmpty((result as CDAWrapper).cdadocument))
                {
                    XmlReaderBase reader = DocumentFactoryRecepti.CreateReader((result as CDAWrapper).cdadocument);
                    odg.IzdajaZdravila = reader.GetIzdajaZdravila();
                }
            },
            () =>
            {
                SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());

                // Runs after PrepareDocument, so a pharmacist BPI filled from the session is what
                // validation sees.
                PrepareDocument(izdajaZdravila, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI());
                ValidateDocument(izdajaZdravila, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI(), false);
            });
        }

        /// <summary>
        /// Renders a dispensing with the dispensing transform. ToHL7String may assign a new Guid Id
        /// to a dispensing without one, and that Id remains on the caller's object.
        /// </summary>
        public VizualizacijaOdgovor VizualizacijaIzdajeZdravila(IzdajaZdravila izdajaZdravila)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<VizualizacijaOdgovor>(() =>
            {
                XmlReader inputReader = XmlReader.Create(new StringReader(ToHL7String(izdajaZdravila)));
                StringBuilder resultBuilder = new StringBuilder();
                XmlWriter writer = XmlWriter.Create(resultBuilder);

                InitTransformation(VrstaTransformacije.IzdajaZdravil);

                XsltArgumentList arguments = new XsltArgumentList();
                arguments.AddExtensionObject("urn:XsltHelperExtensionObj", new XsltHelper());

                izdajaTransform.Transform(inputReader, arguments, writer);
                writer.Close();

                return resultBuilder.ToString();
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Vizualizacija = result.ToString();
                }
            });
        }

        /// <summary>
        /// Submits a dispensing. A signature is needed when podpisZahtevan is true or when
        /// IsSignatureRequired finds an item tied to an electronic prescription.
        /// </summary>
        public OddajaDokumentaOdgovor OddajIzdajoZdravila(IzdajaZdravila izdajaZdravila, string podpis, bool podpisZahtevan)
        {
            Log.Info("Entering method...");

            return OddajDokument(S01TipDokumenta.IzdajaZdravila, izdajaZdravila, podpis, podpisZahtevan);
        }

        /// <summary>
        /// Renders a dispensing cancellation from the stornacija XML and the reason, using the
        /// dispensing-cancellation transform.
        /// </summary>
        public VizualizacijaOdgovor VizualizacijaRazveljavitveIzdajeZdravila(IzdajaZdravila izdajaZdravila, string razlog)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<VizualizacijaOdgovor>(() =>
            {
                XmlReader inputReader = XmlReader.Create(new StringReader(ToHL7String(izdajaZdravila, true, razlog)));
                StringBuilder resultBuilder = new StringBuilder();
                XmlWriter writer = XmlWriter.Create(resultBuilder);

                InitTransformation(VrstaTransformacije.StornacijaIzdajeZdravil);

                XsltArgumentList arguments = new XsltArgumentList();
                arguments.AddExtensionObject("urn:XsltHelperExtensionObj", new XsltHelper());

                razveljavitevIzdajeTransform.Transform(inputReader, arguments, writer);
                writer.Close();

                return resultBuilder.ToString();
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Vizualizacija = result.ToString();
                }
            });
        }

        /// <summary>
        /// Keeps the same public reason-then-signature order as the package cancellation.
        /// RazveljaviDokument takes signature then reason.
        /// </summary>
        public OddajaDokumentaOdgovor RazveljaviIzdajoZdravila(IzdajaZdravila izdajaZdravila, string razlog, string podpis)
        {
            Log.Info("Entering method...");

            return RazveljaviDokument(S01TipDokumenta.IzdajaZdravila, izdajaZdravila, podpis, razlog);
        }

        /// <summary>
        /// Returns a whole dispensing by id, optionally with its signature. There is no test-mode
        /// branch and no caching.
        /// </summary>
        public VrniIzdajoZdravilaOdgovor VrniIzdajoZdravila(string izdajaZdravilaId, bool vrniPodpis)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { izdajaZdravilaId });

            return Execution.ExecuteAndHandleErrors<VrniIzdajoZdravilaOdgovor>(() =>
            {
                return VrniDokument(S01TipDokumenta.IzdajaZdravila, izdajaZdravilaId, vrniPodpis);
            },
            (result, odgovor) =>
            {
                if (result == null || string.IsNullOrEmpty((result as PrescriptionInfo).cda))
                {
                    throw new Model.Izjeme.SplosnaIzjema("Dokument ne obstaja.", izdajaZdravilaId);
                }

                XmlReaderBase reader = DocumentFactoryRecepti.CreateReader((result as PrescriptionInfo).cda, (result as PrescriptionInfo).PrescriptionMetadata);
                odgovor.IzdajaZdravila = reader.GetIzdajaZdravila();
                // The Base64 signature from the server is decoded before it is returned, as in
                // VrniPaketReceptov.
                odgovor.Podpis = (result as PrescriptionInfo).cdaSignature.FromBase64String();
                odgovor.Dokument = (result as PrescriptionInfo).cda;
            },
            () =>
            {
                SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString(), VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Moves prescribed items into preparation by creating and submitting a dispensing, or back
        /// to prescribed by cancelling that dispensing. Each inner call returns a response, and any
        /// non-OK response is turned into a SplosnaIzjema carrying its message, code and an id.
        /// </summary>
        public SpremeniStatusReceptaOdgovor SpremeniStatusRecepta(string[] predpisiZdravilId, string izdajaZdravilaId, Farmacevt farmacevt, Pacient pacient, S07StatusRecepta noviStatus, string razlogRazveljavitve)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<SpremeniStatusReceptaOdgovor>(() =>
            {
                SpremeniStatusReceptaOdgovor response = new SpremeniStatusReceptaOdgovor();

                // VPripravi path: prescription items are first copied into a dispensing, which is
                // then prepared and submitted without a caller-supplied signature.
                if (noviStatus == S07StatusRecepta.VPripravi)
                {
                    // A null or empty id list is rejected before any server call.
                    if (predpisiZdravilId == null || predpisiZdravilId.Length == 0)
                    {
                        throw new SplosnaIzjema("Navesti morate identifikacijo vsaj enega predpisa zdravila, ki ga dajete v pripravo.");
                    }

                    // Runs VrniRecept for every id and stops with an exception at the first id
                    // that fails or does not exist.
                    var ivIn = NastaviZdravilaZaPripravo(predpisiZdravilId);

                    // DatumDokumenta is the local time now. The institution comes from the
                    // session, not from the caller.
                    IzdajaZdravila izdajaZdravilaIn = new IzdajaZdravila
                    {
                        DatumDokumenta = DateTime.Now,
                        Farmacevt = farmacevt,
                        Institucija = varnostnaShema.VrniInstitucijo(),
                        Pacient = pacient,
                        IzdanaZdravila = ivIn.ToArray(),
                    };

                    PripraviIzdajoZdravilaOdgovor pripraviOdgovor = PripraviIzdajoZdravila(izdajaZdravilaIn);
                    // Only Napaka aborts. A warning from preparation carries on to submission.
                    if (pripraviOdgovor.Status == S11StatusOperacije.Napaka)
                    {
                        throw new SplosnaIzjema(pripraviOdgovor.GetSporocilo(), pripraviOdgovor.GetSporociloCode());
                    }

                    // A null signature with podpisZahtevan false lets OddajDokument decide. If any
                    // item needs a signature, the signature dialog opens there.
                    OddajaDokumentaOdgovor oddajOdgovor = OddajIzdajoZdravila(pripraviOdgovor.IzdajaZdravila, null, false);
                    if (oddajOdgovor.Status == S11StatusOperacije.Napaka)
                    {
                        // A failed submission reports the prepared dispensing's Id, so the caller
                        // knows which document was involved.
                        throw new SplosnaIzjema(oddajOdgovor.GetSporocilo(), oddajOdgovor.GetSporociloCode(), pripraviOdgovor.IzdajaZdravila.Id);
                    }
                    // A cancelled signature dialog reaches this point as an Opozorilo carrying the
                    // "SignatureCanceled" code. That status and its messages are passed through to
                    // the caller.
                    if (oddajOdgovor.Status == S11StatusOperacije.Opozorilo && oddajOdgovor.GetSporociloCode() == "SignatureCanceled")
                    {
                        //Stanje je bilo spremenjeno, prekinjen je postopek digitalnega podpisovanja
                        response.Status = oddajOdgovor.Status;
                        response.SeznamSporocil = oddajOdgovor.SeznamSporocil;
                    }

                    // The prepared dispensing's Id is returned, so the caller can later revert it
                    // through the Predpisan path.
                    if (pripraviOdgovor.IzdajaZdravila != null)
                    {
                        response.IzdajaZdravilaId = pripraviOdgovor.IzdajaZdravila.Id;
                    }

                    return response;
                }
                else if (noviStatus == S07StatusRecepta.Predpisan)
                {
                    // Predpisan path: reverting needs the id of the dispensing or preparation
                    // being undone.
                    if (string.IsNullOrEmpty(izdajaZdravilaId))
                    {
                        throw new SplosnaIzjema("Navesti morate identifikacijo dokumenta izdaje/priprave, ki jo preklicujete.");
                    }

                    // Fetched without a signature, because only its content is needed to build the
                    // cancellation.
                    VrniIzdajoZdravilaOdgovor vrniIzdajoOdgovor = VrniIzdajoZdravila(izdajaZdravilaId, false);
                    // Both a non-OK status and a missing dispensing abort, and the requested id is
                    // attached.
                    if(vrniIzdajoOdgovor.Status != S11StatusOperacije.OK || vrniIzdajoOdgovor.IzdajaZdravila == null)
                    {
                        throw new SplosnaIzjema(vrniIzdajoOdgovor.GetSporocilo(), vrniIzdajoOdgovor.GetSporociloCode(), izdajaZdravilaId);
                    }

                    // The caller's pharmacist and patient replace the fetched ones before the
                    // cancellation is built.
                    vrniIzdajoOdgovor.IzdajaZdravila.Farmacevt = farmacevt;
                    vrniIzdajoOdgovor.IzdajaZdravila.Pacient = pacient;

                    // A default reason is supplied when the caller gives none. A null signature
                    // makes RazveljaviDokument run the interactive signing flow.
                    OddajaDokumentaOdgovor rvOdgovor = RazveljaviIzdajoZdravila(vrniIzdajoOdgovor.IzdajaZdravila, string.IsNullOrEmpty(razlogRazveljavitve) ? "Razveljavljena priprava zdravila" : razlogRazveljavitve, null);
                    if (rvOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new SplosnaIzjema(rvOdgovor.GetSporocilo(), rvOdgovor.GetSporociloCode(), izdajaZdravilaId);
                    }

                    // This is the Id the cancellation document got from RazveljaviDokument, which
                    // replaces the Id on the fetched object.
                    response.IzdajaZdravilaId = vrniIzdajoOdgovor.IzdajaZdravila.Id;

                    return response;
                }
                else
                {
                    // Every status other than VPripravi and Predpisan is rejected, including Null
                    // from an unparsed status string.
                    throw new SplosnaIzjema("Sprememba v izbrani status ni dovoljena.");
                }
            },
            (result, odg) =>
            {
                // Copies Status, messages and IzdajaZdravilaId from the response the producer
                // built, so a passed-through warning survives the wrapping.
                if (result is SpremeniStatusReceptaOdgovor)
                {
                    odg.Status = (result as SpremeniStatusReceptaOdgovor).Status;
                    odg.SeznamSporocil = (result as SpremeniStatusReceptaOdgovor).SeznamSporocil;
                    odg.IzdajaZdravilaId = (result as SpremeniStatusReceptaOdgovor).IzdajaZdravilaId;
                }
            },
            () =>
            {
                // The pharmacist and patient are required for both paths and are checked together
                // with the IZDAJANJE_ZDRAVILA right.
                if (farmacevt == null)
                {
                    throw new SplosnaIzjema("Podatki o farmacevtu, ki spreminja status predpisa, so obvezni.");
                }

                if (pacient == null)
                {
                    throw new SplosnaIzjema("Podatki o pacientu so obvezni.");
                }

                SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());
            });
        }

        /// <summary>
        /// Builds one dispensed item for each prescribed-item id by copying the prescription's
        /// fields. Each item is marked with a Delno dispensing mode. Items keep the order of the
        /// ids.
        /// </summary>
        private List<IzdanoZdravilo> NastaviZdravilaZaPripravo(string[] predpisiZdravilId)
        {
            List<IzdanoZdravilo> rezultat = new List<IzdanoZdravilo>();

            foreach (string id in predpisiZdravilId)
            {
                // VrniRecept is cache-aware, so ids from the same package cost only one server
                // query.
                VrniReceptOdgovor odgovorReceptInfo = VrniRecept(id);

                // A failure on any id aborts the whole list, and the items built so far are
                // discarded.
                if (odgovorReceptInfo.Status != S11StatusOperacije.OK)
                {
                    throw new SplosnaIzjema(odgovorReceptInfo.GetSporocilo(), odgovorReceptInfo.GetSporociloCode(), id);
                }
                // VrniRecept reports OK even when the package had no item with this id, so the
                // null check is what catches a missing prescription.
                if (odgovorReceptInfo.PredpisanoZdravilo == null)
                {
                    throw new SplosnaIzjema("Predpis ne obstaja.", id);
                }

                // IdPredpisaZdravila links the new item back to its prescription. OddajDokument
                // later uses that field to decide whether to clear PrescriptionInfoCache.
                rezultat.Add(new IzdanoZdravilo(true)
                {
                    IdPredpisaZdravila = id,
                    IdPaketaReceptov = odgovorReceptInfo.PredpisanoZdravilo.IdPaketaReceptov,
                    Zdravilo = odgovorReceptInfo.PredpisanoZdravilo.Zdravilo,
                    NacinIzdajeZdravila = S12NacinIzdajeZdravila.Delno,
                    NacinDoplacila = odgovorReceptInfo.PredpisanoZdravilo.NacinDoplacila,
                    PredpisanaEnotaMere = odgovorReceptInfo.PredpisanoZdravilo.PredpisanaEnotaMere,
                    SteviloOsnovnihEnot = odgovorReceptInfo.PredpisanoZdravilo.SteviloOsnovnihEnot,
                    PredpisanaKolicinaZdravila = odgovorReceptInfo.PredpisanoZdravilo.PredpisanaKolicinaZdravila,
                    TipKolicineZdravila = odgovorReceptInfo.PredpisanoZdravilo.TipKolicineZdravila,
                    VrstaListine = odgovorReceptInfo.PredpisanoZdravilo.VrstaListine,
                    NazivPotiUporabe = odgovorReceptInfo.PredpisanoZdravilo.NazivPotiUporabe,
                    NavodiloPacientu = odgovorReceptInfo.PredpisanoZdravilo.NavodiloPacientu,
                    RazlogObravnave = odgovorReceptInfo.PredpisanoZdravilo.RazlogObravnave,
                    TipPredpisa = odgovorReceptInfo.PredpisanoZdravilo.TipPredpisa,
                    TipRecepta = odgovorReceptInfo.PredpisanoZdravilo.TipRecepta,
                    SteviloPredpisanihPonovitev = odgovorReceptInfo.PredpisanoZdravilo.SteviloPredpisanihPonovitev,
                });
            }

            return rezultat;
        }

        /// <summary>
        /// Marked obsolete without a compile error, so existing callers still build. Every call
        /// throws and points to IsciRecepte.
        /// </summary>
        [Obsolete("Metoda je ukinjena. Funkcionalnost iskanja zagotavlja metoda IsciRecepte.", false)]
        public IsciPaketReceptovOdgovor IsciPaketReceptov(string zzzsIdPacienta, string EMSO, DateTime datumOd, DateTime datumDo)
        {
            Log.Info("Entering method...");

            throw new Exception("Metoda je ukinjena. Uporabite metodo IsciRecepte.");
        }

        /// <summary>
        /// Searches prescriptions. The filter is mapped to a PrescriptionQuery, serialized to XML,
        /// and sent through the proxy's customQuery. The XML reply is deserialized into the same
        /// type and mapped into the result.
        /// </summary>
        public IsciRecepteOdgovor IsciRecepte(ReceptIskalniFilter filter)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<IsciRecepteOdgovor>(() =>
            {
                // The request and the reply share the PrescriptionQuery type. Changing one mapping
                // without the other breaks the round trip.
                string xmlRequest = SerializationHelper.Serialize<PrescriptionQuery>(Mappings.MapReceptIskalniFilter(filter));

                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
                return iKServiceOperations.customQuery(xmlRequest);
            },
            (queryResponse, odg) =>
            {
                // A null or empty reply leaves Rezultat unset and raises no error.
                if (queryResponse != null && queryResponse.ToString() != string.Empty)
                {
                    PrescriptionQuery result = SerializationHelper.Deserialize<PrescriptionQuery>(queryResponse.ToString());
                    odg.Rezultat = Mappings.MapPrescriptionQueryResponse(result);
                }
            },
            () =>
            {
                SecurityPrecondition(VSPraviceEnum.ISKANJE_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Same round trip as IsciRecepte but through customQueryExtended. The reply is mapped with
        /// MapPrescriptionQuery2Response into the extended result type.
        /// </summary>
        public IsciRecepte2Odgovor IsciRecepte2(ReceptIskalniFilter filter)
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<IsciRecepte2Odgovor>(() =>
            {
                string xmlRequest = SerializationHelper.Serialize<PrescriptionQuery>(Mappings.MapReceptIskalniFilter(filter));

                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
                return iKServiceOperations.customQueryExtended(xmlRequest);
            },
            (queryResponse, odg) =>
            {
                if (queryResponse != null && queryResponse.ToString() != string.Empty)
                {
                    PrescriptionQuery result = SerializationHelper.Deserialize<PrescriptionQuery>(queryResponse.ToString());
                    odg.Rezultat = Mappings.MapPrescriptionQuery2Response(result);
                }
            },
            () =>
            {
                SecurityPrecondition(VSPraviceEnum.ISKANJE_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Shows the package visualization in a signature dialog and signs only when the user
        /// confirms. Every exception is caught and returned as a Napaka response, so callers always
        /// get a response object.
        /// </summary>
        public PodpisOdgovor VizualizacijaInPodpisPaketaReceptov(PaketReceptov paketReceptov)
        {
            try
            {
                // Timing runs only when diagnostics are both specified and enabled in the
                // configuration.
                if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    stopwatch.Reset();
                    stopwatch.Start();
                }

                VizualizacijaOdgovor vOdgovor = VizualizacijaPaketaReceptov(paketReceptov);
                // A failed visualization is returned with its own status and messages, and no
                // dialog is shown.
                if (vOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                {
                    return new PodpisOdgovor()
                    {
                        Status = vOdgovor.Status,
                        SeznamSporocil = vOdgovor.SeznamSporocil,
                    };
                }

                SignatureForm displayForm = new SignatureForm();
                displayForm.Initialize(vOdgovor.Vizualizacija, varnostnaShema.GetClientCertificate(), Model.Application.ERecepti);

                if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    stopwatch.Stop();
                    Log.Info("Trajanje priprave prikaza vizualizacije paketa receptov: " + stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
                }

                // Blocks until the user closes the modal dialog, so this method must run on a
                // thread that can show UI.
                DialogResult dialogResult = displayForm.ShowDialog();

                var rObj = new PodpisOdgovor();
                // Cancel gives Opozorilo, and OK gives OK before signing replaces the whole
                // response.
                rObj.Status = (dialogResult == DialogResult.Cancel ? Model.Enum.S11StatusOperacije.Opozorilo : Model.Enum.S11StatusOperacije.OK);

                if (dialogResult == DialogResult.OK)
                {
                    // On OK, rObj is replaced by the signing result, so its status and messages
                    // come from PodpisPaketaReceptov.
                    rObj = PodpisPaketaReceptov(paketReceptov);
                }
                else
                {
                    // The "SignatureCanceled" code is what SpremeniStatusRecepta checks to
                    // recognize an interrupted signing.
                    rObj.SeznamSporocil = new Sporocilo[1] { new Sporocilo()
                    { Id = paketReceptov.Id, Opis = "Podpis je preklican.", Status = S11StatusOperacije.Opozorilo, Sifra = "SignatureCanceled" } };
                }

                return rObj;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                // Resetting keeps a half-finished measurement from carrying over into the next
                // timed call.
                if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    stopwatch.Reset();
                }
                return new PodpisOdgovor
                {
                    Status = Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Opis = e.Message, Status = S11StatusOperacije.Napaka } }
                };
            }
        }

        /// <summary>
        /// Same dialog-then-sign flow as VizualizacijaInPodpisPaketaReceptov, for a dispensing,
        /// with the same optional timing and exception-to-Napaka handling.
        /// </summary>
        public PodpisOdgovor VizualizacijaInPodpisIzdajeZdravila(IzdajaZdravila izdajaZdravila)
        {
            try
            {
                if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    stopwatch.Reset();
                    stopwatch.Start();
                }

                VizualizacijaOdgovor vOdgovor = VizualizacijaIzdajeZdravila(izdajaZdravila);
                if (vOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                {
                    return new PodpisOdgovor()
                    {
                        Status = vOdgovor.Status,
                        SeznamSporocil = vOdgovor.SeznamSporocil,
                    };
                }

                SignatureForm displayForm = new SignatureForm();
                displayForm.Initialize(vOdgovor.Vizualizacija, varnostnaShema.GetClientCertificate(), Model.Application.ERecepti);

                if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    stopwatch.Stop();
                    Log.Info("Trajanje priprave prikaza vizualizacije izdaje zdravil: " + stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
                }

                DialogResult dialogResult = displayForm.ShowDialog();

                var rObj = new PodpisOdgovor();
                rObj.Status = (dialogResult == DialogResult.Cancel ? Model.Enum.S11StatusOperacije.Opozorilo : Model.Enum.S11StatusOperacije.OK);

                if (dialogResult == DialogResult.OK)
                {
                    rObj = PodpisIzdajeZdravila(izdajaZdravila);
                }
                else
                {
                    rObj.SeznamSporocil = new Sporocilo[1] { new Sporocilo()
                    { Id = izdajaZdravila.Id, Opis = "Podpis je preklican.", Status = S11StatusOperacije.Opozorilo, Sifra = "SignatureCanceled" } };
                }

                return rObj;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    stopwatch.Reset();
                }
                return new PodpisOdgovor
                {
                    Status = Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Opis = e.Message, Status = S11StatusOperacije.Napaka } }
                };
            }
        }

        /// <summary>
        /// Dialog-then-sign flow for a package cancellation, without timing. Visualization and
        /// signing both use the same reason, so the signed XML matches what was shown.
        /// </summary>
        public PodpisOdgovor VizualizacijaInPodpisRazveljavitvePaketaReceptov(PaketReceptov paketReceptov, string razlog)
        {
            try
            {
                VizualizacijaOdgovor vOdgovor = VizualizacijaRazveljavitvePaketaReceptov(paketReceptov, razlog);
                if (vOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                {
                    return new PodpisOdgovor()
                    {
                        Status = vOdgovor.Status,
                        SeznamSporocil = vOdgovor.SeznamSporocil,
                    };
                }

                SignatureForm displayForm = new SignatureForm();
                displayForm.Initialize(vOdgovor.Vizualizacija, varnostnaShema.GetClientCertificate(), Model.Application.ERecepti);

                DialogResult dialogResult = displayForm.ShowDialog();

                var rObj = new PodpisOdgovor();
                rObj.Status = (dialogResult == DialogResult.Cancel ? Model.Enum.S11StatusOperacije.Opozorilo : Model.Enum.S11StatusOperacije.OK);

                if (dialogResult == DialogResult.OK)
                {
                    rObj = PodpisRazveljavitvePaketaReceptov(paketReceptov, razlog);
                }
                else
                {
                    rObj.SeznamSporocil = new Sporocilo[1] { new Sporocilo()
                    { Id = paketReceptov.Id, Opis = "Podpis je preklican.", Status = S11StatusOperacije.Opozorilo, Sifra = "SignatureCanceled" } };
                }

                return rObj;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return new PodpisOdgovor
                {
                    Status = Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Opis = e.Message, Status = S11StatusOperacije.Napaka } }
                };
            }
        }

        /// <summary>
        /// Dialog-then-sign flow for a package rejection, without timing. The reason feeds both the
        /// rejection visualization and the signed XML.
        /// </summary>
        public PodpisOdgovor VizualizacijaInPodpisZavrnitvePaketaReceptov(PaketReceptov paketReceptov, string razlog)
        {
            try
            {
                VizualizacijaOdgovor vOdgovor = VizualizacijaZavrnitvePaketaReceptov(paketReceptov, razlog);
                if (vOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                {
                    return new PodpisOdgovor()
                    {
                        Status = vOdgovor.Status,
                        SeznamSporocil = vOdgovor.SeznamSporocil,
                    };
                }

                SignatureForm displayForm = new SignatureForm();
                displayForm.Initialize(vOdgovor.Vizualizacija, varnostnaShema.GetClientCertificate(), Model.Application.ERecepti);

                DialogResult dialogResult = displayForm.ShowDialog();

                var rObj = new PodpisOdgovor();
                rObj.Status = (dialogResult == DialogResult.Cancel ? Model.Enum.S11StatusOperacije.Opozorilo : Model.Enum.S11StatusOperacije.OK);

                if (dialogResult == DialogResult.OK)
                {
                    rObj = PodpisZavrnitvePaketaReceptov(paketReceptov, razlog);
                }
                else
                {
                    rObj.SeznamSporocil = new Sporocilo[1] { new Sporocilo()
                    { Id = paketReceptov.Id, Opis = "Podpis je preklican.", Status = S11StatusOperacije.Opozorilo, Sifra = "SignatureCanceled" } };
                }

                return rObj;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return new PodpisOdgovor
                {
                    Status = Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Opis = e.Message, Status = S11StatusOperacije.Napaka } }
                };
            }
        }

        /// <summary>
        /// Dialog-then-sign flow for a dispensing cancellation, without timing.
        /// </summary>
        public PodpisOdgovor VizualizacijaInPodpisRazveljavitveIzdajeZdravila(IzdajaZdravila izdajaZdravila, string razlog)
        {
            try
            {
                VizualizacijaOdgovor vOdgovor = VizualizacijaRazveljavitveIzdajeZdravila(izdajaZdravila, razlog);
                if (vOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                {
                    return new PodpisOdgovor()
                    {
                        Status = vOdgovor.Status,
                        SeznamSporocil = vOdgovor.SeznamSporocil,
                    };
                }

                SignatureForm displayForm = new SignatureForm();
                displayForm.Initialize(vOdgovor.Vizualizacija, varnostnaShema.GetClientCertificate(), Model.Application.ERecepti);

                DialogResult dialogResult = displayForm.ShowDialog();

                var rObj = new PodpisOdgovor();
                rObj.Status = (dialogResult == DialogResult.Cancel ? Model.Enum.S11StatusOperacije.Opozorilo : Model.Enum.S11StatusOperacije.OK);

                if (dialogResult == DialogResult.OK)
                {
                    rObj = PodpisRazveljavitveIzdajeZdravila(izdajaZdravila, razlog);
                }
                else
                {
                    rObj.SeznamSporocil = new Sporocilo[1] {new Sporocilo() {Id = izdajaZdravila.Id, Opis = "Podpis je preklican.",
                        Status = S11StatusOperacije.Opozorilo, Sifra = "SignatureCanceled"}};
                }

                return rObj;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return new PodpisOdgovor
                {
                    Status = Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Opis = e.Message, Status = S11StatusOperacije.Napaka } }
                };
            }
        }

        /// <summary>
        /// Checks a signature against a document, or shows both in the signature dialog. The
        /// document and signature are written to the debug log.
        /// </summary>
        public Odgovor PreveriPodpisDokumenta(string dokument, string podpis, bool prikaz)
        {
            Log.Debug("Document: " + dokument);
            Log.Debug("Signature: " + podpis);

            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                if (prikaz)
                {
                    // The display text is derived from the document and the signature together.
                    string displayStr = DigSigHelper.DisplayTransform(dokument, podpis);

                    SignatureForm displayForm = new SignatureForm();
                    displayForm.Initialize(dokument, podpis, displayStr, Model.Application.ERecepti);
                    displayForm.ShowDialog();
                }
                else
                {
                    // The certificate used for verification is taken from the signature itself.
                    // This checks that the signature matches the document and its embedded
                    // certificate, not that the logged-in user signed it.
                    return DigSigHelper.VerifyUserSignature(dokument, podpis, DigSigHelper.GetCertificateFromSignature(podpis));
                }

                // With prikaz true the method always reports success. Only the dialog shows the
                // outcome.
                return true;
            },
            (result, odg) =>
            {
                // A false verification becomes Napaka with the code "SignatureMismatch".
                if ((bool)result == false)
                {
                    odg.Status = Model.Enum.S11StatusOperacije.Napaka;
                    odg.SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Status = S11StatusOperacije.Napaka, Opis = "Digitalni podpis ni veljaven.", Sifra = "SignatureMismatch" } };
                }
            });
        }

        /// <summary>
        /// Fetches a stored document with its signature, then verifies it through the string
        /// overload. It requires the ISKANJE_RECEPTA right.
        /// </summary>
        public Odgovor PreveriPodpisDokumenta(string dokumentId, S01TipDokumenta tipDokumenta, bool prikaz)
        {
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                // vrniPodpis true is required here, because without it the server returns no
                // signature and the next check would always fail.
                PrescriptionInfo result = VrniDokument(tipDokumenta, dokumentId, true);
                if (result == null || string.IsNullOrEmpty(result.cda))
                {
                    throw new Model.Izjeme.SplosnaIzjema("Dokument ne obstaja.", dokumentId);
                }

                // An unsigned document is an error here, not a failed verification.
                if (string.IsNullOrEmpty(result.cdaSignature))
                {
                    throw new Model.Izjeme.SplosnaIzjema("Dokument ni podpisan.", dokumentId);
                }

                return result;
            },
            (result, odg) =>
            {
                if (odg.Status == Model.Enum.S11StatusOperacije.OK)
                {
                    PrescriptionInfo dokument = result as PrescriptionInfo;
                    // The stored signature is Base64-encoded and is decoded before being passed to
                    // the string overload. That overload's status and messages replace this
                    // response's.
                    Model.Odgovor digSigResult = PreveriPodpisDokumenta(dokument.cda, dokument.cdaSignature.FromBase64String(), prikaz);
                    odg.Status = digSigResult.Status;
                    odg.SeznamSporocil = digSigResult.SeznamSporocil;
                }
            },
            () =>
            {
                SecurityPrecondition(VSPraviceEnum.ISKANJE_RECEPTA.ToString());
            });
        }



        /// <summary>
        /// Answers locally without any server call, so it shows only that the COM object is
        /// reachable.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

        public Odgovor PingEER()
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                // Calls the query adapter directly, not through the operations proxy.
                return queryServiceAdapter.ping();
            },
            (queryResponse, odg) =>
            {
                // A null reply is the only failure condition. Any non-null value counts as
                // success.
                if (queryResponse == null)
                {
                    throw new SplosnaIzjema("Strežnik ni vrnil ustreznega odgovora.");
                }
            });
        }
        /// <summary>
        /// Writes the value to the info log and returns it unchanged.
        /// </summary>
        public string Echo(string echo)
        {
            Log.Info(new object[] { echo });
            return echo;
        }

        public Odgovor PingVS()
        {
            Log.Info("Entering method...");

            return Execution.ExecuteAndHandleErrors<Model.Odgovor>(() =>
            {
                return varnostnaShema.Ping();
            },
            (queryResponse, odg) =>
            {
                // A false reply from the security scheme becomes an error response.
                if (!(bool)queryResponse)
                {
                    throw new SplosnaIzjema("Strežnik ni vrnil ustreznega odgovora.");
                }
            });
        }

        /// <summary>
        /// Works only when remote work is enabled in the configuration and the session is remote.
        /// Otherwise it returns Napaka without contacting the server.
        /// </summary>
        public Odgovor PingIKServer()
        {
            if (!IKConfig.Konfiguracija.OmogociOddaljenoDelo || !OperationsHelper.RunningRemote())
            {
                return new Odgovor
                {
                    Status = S11StatusOperacije.Napaka,
                    SeznamSporocil = new Sporocilo[]{
                        new Sporocilo()
                        {
                            Status = S11StatusOperacije.Napaka,
                            Opis = "Oddaljeno delo ni omogočeno!"
                        }
                    }
                };
            }

            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
            return iKServiceOperations.pingIKServer();
        }

        /// <summary>
        /// The XML twins share one pattern: deserialize the input, call the typed method, serialize
        /// its response. Any exception, including a deserialization error, is logged and rethrown
        /// as a SplosnaIzjema carrying only the original message.
        /// </summary>
        public string PripraviPaketReceptovXML(string paketReceptovXML)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<PripraviPaketReceptovOdgovor>(PripraviPaketReceptov(paketReceptov));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// The signature string is passed unchanged. An empty one starts the interactive signing
        /// flow inside OddajDokument.
        /// </summary>
        public string OddajPaketReceptovXML(string paketReceptovXML, string podpis)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<OddajaDokumentaOdgovor>(OddajPaketReceptov(paketReceptov, podpis));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// Deserializes the input as a single IzdajaZdravila and calls the same typed method as
        /// OddajIzdajoZdravilaXML.
        /// </summary>
        public string OddajPaketIzdajZdravilXML(string paketIzdajZdravilXML, string podpis, bool podpisZahtevan)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(paketIzdajZdravilXML);

                return SerializationHelper.Serialize<OddajaDokumentaOdgovor>(OddajIzdajoZdravila(izdajaZdravila, podpis, podpisZahtevan));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string RazveljaviPaketReceptovXML(string paketReceptovXML, string razlog, string podpis)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<OddajaDokumentaOdgovor>(RazveljaviPaketReceptov(paketReceptov, razlog, podpis));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string ZavrniPaketReceptovXML(string paketReceptovXML, string razlog, string podpis)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<OddajaDokumentaOdgovor>(ZavrniPaketReceptov(paketReceptov, razlog, podpis));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string PripraviIzdajoZdravilaXML(string izdajaZdravilaXML)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(izdajaZdravilaXML);

                return SerializationHelper.Serialize<PripraviIzdajoZdravilaOdgovor>(PripraviIzdajoZdravila(izdajaZdravila));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string OddajIzdajoZdravilaXML(string izdajaZdravilaXML, string podpis, bool podpisZahtevan)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(izdajaZdravilaXML);

                return SerializationHelper.Serialize<OddajaDokumentaOdgovor>(OddajIzdajoZdravila(izdajaZdravila, podpis, podpisZahtevan));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string RazveljaviIzdajoZdravilaXML(string izdajaZdravilaXML, string razlog, string podpis)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(izdajaZdravilaXML);

                return SerializationHelper.Serialize<OddajaDokumentaOdgovor>(RazveljaviIzdajoZdravila(izdajaZdravila, razlog, podpis));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// Takes only an id, so only serializing the response can fail here, apart from exceptions
        /// from the typed call.
        /// </summary>
        public string VrniPaketReceptovXML(string paketReceptovId, bool vrniPodpis)
        {
            try
            {
                return SerializationHelper.Serialize<VrniPaketReceptovOdgovor>(VrniPaketReceptov(paketReceptovId, vrniPodpis));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// The obsolete XML twin throws on every call, before any parsing.
        /// </summary>
        [Obsolete("Metoda je ukinjena. Funkcionalnost iskanja zagotavlja metoda IsciRecepte.", false)]
        public string[] IsciPaketReceptovXML(string zzzsIdPacienta, string EMSO, DateTime datumOd, DateTime datumDo)
        {
            throw new Exception("Metoda je ukinjena. Funkcionalnost iskanja zagotavlja metoda IsciRecepte.");
        }

        public string VrniReceptXML(string predpisZdravilaId)
        {
            try
            {
                return SerializationHelper.Serialize<VrniReceptOdgovor>(VrniRecept(predpisZdravilaId));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VrniIzdajoZdravilaXML(string izdajaZdravilaId, bool vrniPodpis)
        {
            try
            {
                return SerializationHelper.Serialize<VrniIzdajoZdravilaOdgovor>(VrniIzdajoZdravila(izdajaZdravilaId, vrniPodpis));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VrniIzdanoZdraviloXML(string IdIzdanegaZdravila)
        {
            try
            {
                return SerializationHelper.Serialize<VrniIzdanoZdraviloOdgovor>(VrniIzdanoZdravilo(IdIzdanegaZdravila));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string IsciRecepteXML(string receptIskalniFilterXML)
        {
            try
            {
                ReceptIskalniFilter filter = SerializationHelper.Deserialize<ReceptIskalniFilter>(receptIskalniFilterXML);

                return SerializationHelper.Serialize<IsciRecepteOdgovor>(IsciRecepte(filter));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string IsciRecepte2XML(string receptIskalniFilterXML)
        {
            try
            {
                ReceptIskalniFilter filter = SerializationHelper.Deserialize<ReceptIskalniFilter>(receptIskalniFilterXML);

                return SerializationHelper.Serialize<IsciRecepte2Odgovor>(IsciRecepte2(filter));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// Deserializes the pharmacist and patient XML and parses the status name before calling
        /// SpremeniStatusRecepta.
        /// </summary>
        public string SpremeniStatusReceptaXML(string[] predpisiZdravilId, string izdajaZdravilaId, string farmacevtXML, string pacientXML, string noviStatus, string razlogRazveljavitve)
        {
            try
            {
                // A null or empty status string stays Null, which SpremeniStatusRecepta rejects as
                // a disallowed change.
                S07StatusRecepta noviS07Status = S07StatusRecepta.Null;
                Farmacevt farmacevt = SerializationHelper.Deserialize<Farmacevt>(farmacevtXML);
                Pacient pacient = SerializationHelper.Deserialize<Pacient>(pacientXML);
                if (!string.IsNullOrEmpty(noviStatus))
                {
                    // ToEnum matches names only and is case-sensitive. Example: "VPripravi"
                    // parses, but "vpripravi" or "1" falls back to Null and is then rejected.
                    noviS07Status = ToEnum(noviStatus, S07StatusRecepta.Null);
                }

                return SerializationHelper.Serialize<SpremeniStatusReceptaOdgovor>(SpremeniStatusRecepta(predpisiZdravilId, izdajaZdravilaId, farmacevt, pacient, noviS07Status, razlogRazveljavitve));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string LoginXML(string b64EncodedCertPublicKey, string virCertifikata, string institucija)
        {
            try
            {
                // An unparsable or empty certificate-source name falls back to WindowsStore.
                Model.Enum.S35VirCertifikata virCertEnum = ToEnum(virCertifikata, Model.Enum.S35VirCertifikata.WindowsStore);
                Institucija inst = SerializationHelper.Deserialize<Institucija>(institucija);

                return SerializationHelper.Serialize<Odgovor>(Login(b64EncodedCertPublicKey, virCertEnum, inst));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string LogoutXML()
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(Logout());
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string KonfigurirajOkoljeXML(string okolje)
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(KonfigurirajOkolje(okolje));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string KonfigurirajXML(string konfiguracija)
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(Konfiguriraj(konfiguracija));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaPaketaReceptovXML(string paketReceptovXML)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<VizualizacijaOdgovor>(VizualizacijaPaketaReceptov(paketReceptov));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaInPodpisPaketaReceptovXML(string paketReceptovXML)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<PodpisOdgovor>(VizualizacijaInPodpisPaketaReceptov(paketReceptov));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaInPodpisRazveljavitvePaketaReceptovXML(string paketReceptovXML, string razlog)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<PodpisOdgovor>(VizualizacijaInPodpisRazveljavitvePaketaReceptov(paketReceptov, razlog));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaInPodpisZavrnitvePaketaReceptovXML(string paketReceptovXML, string razlog)
        {
            try
            {
                PaketReceptov paketReceptov = SerializationHelper.Deserialize<PaketReceptov>(paketReceptovXML);

                return SerializationHelper.Serialize<PodpisOdgovor>(VizualizacijaInPodpisZavrnitvePaketaReceptov(paketReceptov, razlog));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaIzdajeZdravilaXML(string izdajaZdravilaXML)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(izdajaZdravilaXML);

                return SerializationHelper.Serialize<VizualizacijaOdgovor>(VizualizacijaIzdajeZdravila(izdajaZdravila));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaInPodpisIzdajeZdravilaXML(string izdajaZdravilaXML)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(izdajaZdravilaXML);

                return SerializationHelper.Serialize<PodpisOdgovor>(VizualizacijaInPodpisIzdajeZdravila(izdajaZdravila));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaRazveljavitveIzdajeZdravilaXML(string izdajaZdravilaXML, string razlog)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(izdajaZdravilaXML);

                return SerializationHelper.Serialize<VizualizacijaOdgovor>(VizualizacijaRazveljavitveIzdajeZdravila(izdajaZdravila, razlog));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VizualizacijaInPodpisRazveljavitveIzdajeZdravilaXML(string izdajaZdravilaXML, string razlog)
        {
            try
            {
                IzdajaZdravila izdajaZdravila = SerializationHelper.Deserialize<IzdajaZdravila>(izdajaZdravilaXML);

                return SerializationHelper.Serialize<PodpisOdgovor>(VizualizacijaInPodpisRazveljavitveIzdajeZdravila(izdajaZdravila, razlog));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string PreveriPodpisDokumentaXML(string dokument, string podpis, bool prikaz)
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(PreveriPodpisDokumenta(dokument, podpis, prikaz));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string PreveriPodpisDokumentaXML(string dokumentId, S01TipDokumenta tipDokumenta, bool prikaz)
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(PreveriPodpisDokumenta(dokumentId, tipDokumenta, prikaz));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string IzbiraCertifikataXML()
        {
            try
            {
                return SerializationHelper.Serialize<IzbiraCertifikataOdgovor>(IzbiraCertifikata());
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string VrniUrlZaOddajoVlogeXML(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso, bool zdravnik)
        {
            try
            {
                return SerializationHelper.Serialize<VrniUrlZaOddajoVlogeOdgovor>(VrniUrlZaOddajoVloge(zdravstveniDelavecBPI, institucijaBPI, email, tel, emso, zdravnik));
            }
            catch(Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// Picks the sender type by trying to deserialize the XML as Zdravnik first and then as
        /// Farmacevt. There is no outer try, so exceptions from NovoSporocilo or serialization
        /// reach the caller unwrapped.
        /// </summary>
        public string NovoSporociloXML(string idPredpisa, string sporocilo, string posiljatelj)
        {
            Zdravnik posiljateljZdravnik = null;
            Farmacevt posiljateljFarm = null;
            // Deserialization errors are swallowed, so an XML that is not a Zdravnik simply leaves
            // the variable null.
            try
            {
                posiljateljZdravnik = SerializationHelper.Deserialize<Zdravnik>(posiljatelj);
            }
            catch { }
            // The Farmacevt attempt runs only when the Zdravnik attempt produced nothing.
            if (posiljateljZdravnik == null)
            {
                try
                {
                    posiljateljFarm = SerializationHelper.Deserialize<Farmacevt>(posiljatelj);
                }
                catch { }
            }

            // If neither attempt produced an object, the Farmacevt overload receives null.
            return SerializationHelper.Serialize<Odgovor>(posiljateljZdravnik != null ? NovoSporocilo(idPredpisa, sporocilo, posiljateljZdravnik) : NovoSporocilo(idPredpisa, sporocilo, posiljateljFarm));
        }

        /// <summary>
        /// Forwards all filter values, including the datumIzbran flag and the integer consultation
        /// type, unchanged to IsciSporocila.
        /// </summary>
        public string IsciSporocilaXML(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo, bool datumIzbran, int tipKonzultacije)
        {
            try
            {
                return SerializationHelper.Serialize<IsciSporocilaOdgovor>(IsciSporocila(idPredpisa, idPacienta, poizvedovalecBPI, poizvedovalecInstitucijaBPI, datumOd, datumDo, datumIzbran, tipKonzultacije));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// The poizvedovalec XML is deserialized as the common ZdravstveniDelavec base type, not as
        /// Zdravnik or Farmacevt.
        /// </summary>
        public string IsciSistemskaSporocilaXML(string idPredpisa, string poizvedovalec)
        {
            try
            {
                ZdravstveniDelavec poiz = SerializationHelper.Deserialize<ZdravstveniDelavec>(poizvedovalec);

                return SerializationHelper.Serialize<IsciSistemskaSporocilaOdgovor>(IsciSistemskaSporocila(idPredpisa, poiz));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string PreberiSistemskaSporocilaXML(string idPredpisa, string poizvedovalec)
        {
            try
            {
                ZdravstveniDelavec poiz = SerializationHelper.Deserialize<ZdravstveniDelavec>(poizvedovalec);

                return SerializationHelper.Serialize<Odgovor>(PreberiSistemskaSporocila(idPredpisa, poiz));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string NaloziSifrantXML(string sifrantTip, DateTime datumZadnjeSpremembe)
        {
            try
            {
                return SerializationHelper.Serialize<NaloziSifrantOdgovor>(NaloziSifrant(sifrantTip, datumZadnjeSpremembe));
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string PingEERXML()
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(PingEER());
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string PingVSXML()
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(PingVS());
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        public string PingIKServerXML()
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(PingIKServer());
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw new SplosnaIzjema(e.Message);
            }
        }

        /// <summary>
        /// Dispatches on the document's own TipDokumenta tag and casts to the matching concrete
        /// type. A tag that disagrees with the runtime type makes the cast throw.
        /// </summary>
        public string ToHL7String(EHealthDocumentBase doc, bool stornacija = false, string razlogStornacije = null)
        {
            switch (doc.TipDokumenta)
            {
                case S01TipDokumenta.PaketReceptov:
                    return ToHL7String((PaketReceptov)doc, stornacija, razlogStornacije);
                case S01TipDokumenta.IzdajaZdravila:
                    return ToHL7String((IzdajaZdravila)doc, stornacija, razlogStornacije);
                default:
                    throw new Exception("Neznan tip dokumenta.");
            }
        }

        /// <summary>
        /// Builds the dispensing XML. The same method produces the XML for visualization, signing,
        /// submission and signature verification, so its output defines what a signature must
        /// match.
        /// </summary>
        public string ToHL7String(IzdajaZdravila izdajaZdravila, bool stornacija = false, string razlogStornacije = null)
        {
            Log.Info("Entering method...");

            // Assigns a Guid when the Id is empty. The caller's object keeps it, so a later
            // visualization or submission of the same object reuses that Id.
            if (string.IsNullOrEmpty(izdajaZdravila.Id))
            {
                izdajaZdravila.Id = Guid.NewGuid().ToString();
            }

            // GetPaketReceptov is handed to the creator so it can load referenced packages by id
            // through the cached VrniPaketReceptov. Line endings are normalized to LF, so the same
            // object always yields the same text.
            return DocumentFactoryRecepti.CreateCreator().GetXml(izdajaZdravila, GetPaketReceptov, stornacija, razlogStornacije).Replace("\r\n", "\n");
        }

        /// <summary>
        /// Unlike the dispensing overload, this one never assigns an Id. PodpisPaketaReceptov
        /// requires the package to already carry one.
        /// </summary>
        public string ToHL7String(PaketReceptov paketReceptov, bool stornacija = false, string razlogStornacije = null)
        {
            Log.Info("Entering method...");

            // The same LF normalization as for dispensings. OddajDokument and RazveljaviDokument
            // verify a supplied signature against XML rebuilt here.
            return DocumentFactoryRecepti.CreateCreator().GetXml(paketReceptov, stornacija, razlogStornacije).Replace("\r\n", "\n");
        }

        /// <summary>
        /// Returns a code list as text from the assembly's embedded resources. It is not fetched
        /// from a server.
        /// </summary>
        public NaloziSifrantOdgovor NaloziSifrant(string sifrantTip, DateTime datumZadnjeSpremembe)
        {
            return Execution.ExecuteAndHandleErrors<NaloziSifrantOdgovor>(() =>
            {
                // The name is compared with the enum member's exact name, so any other spelling or
                // case gives "code list does not exist".
                if (sifrantTip == Enum.GetName(typeof(SifrantTip), SifrantTip.MagistralniPripravki))
                {
                    return Properties.Resources.Sifrant_Magistral;
                }
                else
                {
                    throw new SplosnaIzjema("Šifrant s podanim imenom ne obstaja.");
                }
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Sifrant = result.ToString();
                }
                else
                {
                    // A null resource is reported as Opozorilo "SifrantJeAzuren" and not as an
                    // error.
                    odg.Status = S11StatusOperacije.Opozorilo;
                    odg.SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Status = S11StatusOperacije.Opozorilo, Opis = "Šifrant je ažuren.", Sifra = "SifrantJeAzuren" } };
                }
            });

        }

        /// <summary>
        /// Goes straight to the proxy without ExecuteAndHandleErrors, so exceptions reach the
        /// caller.
        /// </summary>
        public Odgovor NovoSporocilo(string idPredpisa, string sporocilo, Zdravnik posiljatelj)
        {
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
            return iKServiceOperations.NovoSporociloZdravnika(idPredpisa, sporocilo, posiljatelj);
        }

        public Odgovor NovoSporocilo(string idPredpisa, string sporocilo, Farmacevt posiljatelj)
        {
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
            return iKServiceOperations.NovoSporociloFarmacevta(idPredpisa, sporocilo, posiljatelj);
        }

        /// <summary>
        /// Forwards all filter arguments unchanged to the proxy. No right is checked here, and no
        /// wrapping is applied.
        /// </summary>
        public IsciSporocilaOdgovor IsciSporocila(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo, bool datumIzbran, int tipKonzultacije)
        {
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
            return iKServiceOperations.IsciSporocila(idPredpisa, idPacienta, poizvedovalecBPI, poizvedovalecInstitucijaBPI, datumOd, datumDo, datumIzbran, tipKonzultacije);
        }

        public IsciSistemskaSporocilaOdgovor IsciSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec)
        {
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
            return iKServiceOperations.IsciSistemskaSporocila(idPredpisa, poizvedovalec);
        }

        public Odgovor PreberiSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec)
        {
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
            return iKServiceOperations.PreberiSistemskaSporocila(idPredpisa, poizvedovalec);
        }

        /// <summary>
        /// Returns the raw certificate bytes of the current session, so a client certificate must
        /// be present.
        /// </summary>
        public byte[] GetClientCertificate()
        {
            return varnostnaShema.GetClientCertificate().RawData;
        }

        /// <summary>
        /// Rebuilds the package XML and has the proxy sign it. The returned PodpisOdgovor's
        /// document, signature, status and messages are copied into this response.
        /// </summary>
        internal PodpisOdgovor PodpisPaketaReceptov(PaketReceptov paketReceptov)
        {
            return Execution.ExecuteAndHandleErrors<PodpisOdgovor>(() =>
            {
                // An empty Id means the package was never prepared. Signing is refused because the
                // XML would lack its identifier.
                if (string.IsNullOrEmpty(paketReceptov.Id))
                {
                    throw new SplosnaIzjema("Paket ni pripravljen za podpis.");
                }

                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

                // The XML is rebuilt here, not taken from the visualization. The signed text
                // therefore comes from ToHL7String at this moment.
                string xmlString = ToHL7String(paketReceptov);

                return iKServiceOperations.PodpisPaketaReceptov(xmlString);
            },
            (result, odg) =>
            {
                odg.Dokument = (result as PodpisOdgovor).Dokument;
                odg.Podpis = (result as PodpisOdgovor).Podpis;
                odg.Status = (result as PodpisOdgovor).Status;
                odg.SeznamSporocil = (result as PodpisOdgovor).SeznamSporocil;
            });
        }

        internal PodpisOdgovor PodpisIzdajeZdravila(IzdajaZdravila izdajaZdravila)
        {
            return Execution.ExecuteAndHandleErrors<PodpisOdgovor>(() =>
            {
                if (string.IsNullOrEmpty(izdajaZdravila.Id))
                {
                    throw new SplosnaIzjema("Paket ni pripravljen za podpis.");
                }

                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

                string xmlString = ToHL7String(izdajaZdravila);

                return iKServiceOperations.PodpisIzdajeZdravila(xmlString);
            },
            (result, odg) =>
            {
                odg.Dokument = (result as PodpisOdgovor).Dokument;
                odg.Podpis = (result as PodpisOdgovor).Podpis;
                odg.Status = (result as PodpisOdgovor).Status;
                odg.SeznamSporocil = (result as PodpisOdgovor).SeznamSporocil;
            });
        }

        /// <summary>
        /// Signs the package-cancellation XML, built with stornacija true and the reason. A null
        /// result leaves the response unchanged.
        /// </summary>
        internal PodpisOdgovor PodpisRazveljavitvePaketaReceptov(PaketReceptov paketReceptov, string razlog)
        {
            return Execution.ExecuteAndHandleErrors<PodpisOdgovor>(() =>
            {
                if (string.IsNullOrEmpty(paketReceptov.Id))
                {
                    throw new SplosnaIzjema("Paket z razveljavitvijo ni pripravljen za podpis.");
                }

                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

                // Must use the same reason as the visualization and the later submission.
                // RazveljaviDokument verifies the signature against XML built from that reason.
                string xmlString = ToHL7String(paketReceptov, true, razlog);

                return iKServiceOperations.PodpisRazveljavitvePaketaReceptov(xmlString);
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Dokument = (result as PodpisOdgovor).Dokument;
                    odg.Podpis = (result as PodpisOdgovor).Podpis;
                    odg.Status = (result as PodpisOdgovor).Status;
                    odg.SeznamSporocil = (result as PodpisOdgovor).SeznamSporocil;
                }
            });
        }

        internal PodpisOdgovor PodpisZavrnitvePaketaReceptov(PaketReceptov paketReceptov, string razlog)
        {
            return Execution.ExecuteAndHandleErrors<PodpisOdgovor>(() =>
            {
                if (string.IsNullOrEmpty(paketReceptov.Id))
                {
                    throw new SplosnaIzjema("Paket s zavrnitvijo ni pripravljen za podpis.");
                }

                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

                string xmlString = ToHL7String(paketReceptov, true, razlog);

                return iKServiceOperations.PodpisZavrnitvePaketaReceptov(xmlString);
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Dokument = (result as PodpisOdgovor).Dokument;
                    odg.Podpis = (result as PodpisOdgovor).Podpis;
                    odg.Status = (result as PodpisOdgovor).Status;
                    odg.SeznamSporocil = (result as PodpisOdgovor).SeznamSporocil;
                }
            });
        }

        internal PodpisOdgovor PodpisRazveljavitveIzdajeZdravila(IzdajaZdravila izdajaZdravila, string razlog)
        {
            return Execution.ExecuteAndHandleErrors<PodpisOdgovor>(() =>
            {
                if (string.IsNullOrEmpty(izdajaZdravila.Id))
                {
                    throw new SplosnaIzjema("Paket z razveljavitvijo ni pripravljen za podpis.");
                }

                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

                string xmlString = ToHL7String(izdajaZdravila, true, razlog);

                return iKServiceOperations.PodpisRazveljavitveIzdajeZdravila(xmlString);
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Dokument = (result as PodpisOdgovor).Dokument;
                    odg.Podpis = (result as PodpisOdgovor).Podpis;
                    odg.Status = (result as PodpisOdgovor).Status;
                    odg.SeznamSporocil = (result as PodpisOdgovor).SeznamSporocil;
                }
            });
        }

        /// <summary>
        /// Static so it can be subscribed from any instance. It sends the new configuration to the
        /// remote server when remote work is enabled and the session is remote.
        /// </summary>
        private static void IKConfig_OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            if (konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote())
            {
                try
                {
                    // No adapters or security scheme are passed, because Configure needs only the
                    // serialized configuration.
                    IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(null, null, null, null, null);
                    iKServiceOperations.Configure(SerializationHelper.Serialize(konfiguracija));
                }
                catch (Exception e)
                {
                    Log.Error("Error while sending configuration data to IKServer.");
                    Log.Error(e.Message);
                    Log.Error(e.StackTrace);
                    // The failure is logged in detail and rethrown, so the code raising the
                    // configuration event sees it.
                    throw;
                }
            }
        }



        /// <summary>
        /// Asks the version URL which transform version to use for this document kind. Any failure
        /// falls back to the configured default.
        /// </summary>
        private string GetTransformationVersion(VrstaTransformacije vrstaTransformacije)
        {
            string version = TransformConfiguration.TransformationVersion;

            // The kind's description is passed as the "tip" query parameter, the same value that
            // InitTransformation uses.
            string url = TransformConfiguration.TransformationVersionUrl + "?tip=" + vrstaTransformacije.GetDescription();
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                // The whole response body becomes the version string, without trimming.
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var responseStream = response.GetResponseStream())
                using (var streamReader = new StreamReader(responseStream))
                    version = streamReader.ReadToEnd();
            }
            catch (Exception e)
            {
                // Any exception, such as an unreachable host or an HTTP error, keeps the default
                // version, so visualization can still proceed.
                version = TransformConfiguration.TransformationVersion; //vrne privzeto vrednost - v primeru nedosegljivosti URL-ja
                Log.Error(string.Format("Error getting transformation version from URL '{0}'", url));
                Log.Error(e.Message);
                Log.Error(e.StackTrace);
            }

            return version;
        }

        /// <summary>
        /// Loads the transform for one document kind on first use and keeps it in its field. Later
        /// calls reuse it until ResetTransformations clears it. A kind not listed here does
        /// nothing, and its field stays null.
        /// </summary>
        private void InitTransformation(VrstaTransformacije vrstaTransformacije)
        {
            switch (vrstaTransformacije)
            {
                case (VrstaTransformacije.PaketReceptov):
                    // Each kind has its own field, so loading one kind never refreshes another.
                    if (paketReceptovTransform == null)
                    {
                        XslCompiledTransform xslt = new XslCompiledTransform();
                        // The version is looked up only when the transform is loaded. A new server
                        // version is picked up only after a configuration change resets the
                        // fields.
                        xslt.Load(TransformConfiguration.TransformationUrl + "?tip=" + vrstaTransformacije.GetDescription() + "&version=" + GetTransformationVersion(vrstaTransformacije));
                        paketReceptovTransform = xslt;
                    }
                    break;
                case (VrstaTransformacije.IzdajaZdravil):
                    if (izdajaTransform == null)
                    {
                        XslCompiledTransform xslt = new XslCompiledTransform();
                        xslt.Load(TransformConfiguration.TransformationUrl + "?tip=" + vrstaTransformacije.GetDescription() + "&version=" + GetTransformationVersion(vrstaTransformacije));
                        izdajaTransform = xslt;
                    }
                    break;
                case (VrstaTransformacije.RazveljavitevPaketaReceptov):
                    if (razveljavitevPaketaReceptovTransform == null)
                    {
                        XslCompiledTransform xslt = new XslCompiledTransform();
                        xslt.Load(TransformConfiguration.TransformationUrl + "?tip=" + vrstaTransformacije.GetDescription() + "&version=" + GetTransformationVersion(vrstaTransformacije));
                        razveljavitevPaketaReceptovTransform = xslt;
                    }
                    break;
                case (VrstaTransformacije.StornacijaIzdajeZdravil):
                    if (razveljavitevIzdajeTransform == null)
                    {
                        XslCompiledTransform xslt = new XslCompiledTransform();
                        xslt.Load(TransformConfiguration.TransformationUrl + "?tip=" + vrstaTransformacije.GetDescription() + "&version=" + GetTransformationVersion(vrstaTransformacije));
                        razveljavitevIzdajeTransform = xslt;
                    }
                    break;
                case (VrstaTransformacije.ZavrnitevPaketaReceptov):
                    if (zavrnitevPaketaReceptovTransform == null)
                    {
                        XslCompiledTransform xslt = new XslCompiledTransform();
                        xslt.Load(TransformConfiguration.TransformationUrl + "?tip=" + vrstaTransformacije.GetDescription() + "&version=" + GetTransformationVersion(vrstaTransformacije));
                        zavrnitevPaketaReceptovTransform = xslt;
                    }
                    break;
            }
        }

        /// <summary>
        /// Nulls all five transforms, so the next visualization of each kind reloads it. The
        /// configuration methods call this before applying a change.
        /// </summary>
        private void ResetTransformations()
        {
            this.paketReceptovTransform = null;
            this.razveljavitevPaketaReceptovTransform = null;
            this.izdajaTransform = null;
            this.razveljavitevIzdajeTransform = null;
            this.zavrnitevPaketaReceptovTransform = null;
        }

        /// <summary>
        /// Fills the doctor's or pharmacist's BPI from the session, but only when the document has
        /// that person and the BPI is empty.
        /// </summary>
        private static void PrepareDocument(EHealthDocumentBase dokument, Institucija institucija, string uporabnikIdBPI)
        {
            if (dokument != null)
            {
                // Both the type tag and the runtime type must match before the cast is used.
                if (dokument.TipDokumenta == S01TipDokumenta.PaketReceptov && dokument is PaketReceptov)
                {
                    if ((dokument as PaketReceptov).Zdravnik != null && string.IsNullOrEmpty((dokument as PaketReceptov).Zdravnik.IdBPI) && !string.IsNullOrEmpty(uporabnikIdBPI))
                    {
                        (dokument as PaketReceptov).Zdravnik.IdBPI = uporabnikIdBPI;
                    }
                }
                else if (dokument.TipDokumenta == S01TipDokumenta.IzdajaZdravila && dokument is IzdajaZdravila)
                {
                    if ((dokument as IzdajaZdravila).Farmacevt != null && string.IsNullOrEmpty((dokument as IzdajaZdravila).Farmacevt.IdBPI) && !string.IsNullOrEmpty(uporabnikIdBPI))
                    {
                        (dokument as IzdajaZdravila).Farmacevt.IdBPI = uporabnikIdBPI;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards with zavrnitev false, which is the case for every caller except the reject
        /// flow.
        /// </summary>
        private static void ValidateDocument(EHealthDocumentBase dokument, Institucija institucija, string uporabnikIdBPI, bool razveljavitev)
        {
            ValidateDocument(dokument, institucija, uporabnikIdBPI, razveljavitev, false);
        }

        /// <summary>
        /// Dispatches to the validator for the document kind. Only the package validator receives
        /// the zavrnitev flag.
        /// </summary>
        private static void ValidateDocument(EHealthDocumentBase dokument, Institucija institucija, string uporabnikIdBPI, bool razveljavitev, bool zavrnitev)
        {
            if (dokument.TipDokumenta == S01TipDokumenta.PaketReceptov && dokument is PaketReceptov)
            {
                Validation.PaketReceptovValidator.Validate(dokument as PaketReceptov, institucija, uporabnikIdBPI, razveljavitev, zavrnitev);
            }
            else if (dokument.TipDokumenta == S01TipDokumenta.IzdajaZdravila && dokument is IzdajaZdravila)
            {
                Validation.IzdajaZdravilaValidator.Validate(dokument as IzdajaZdravila, institucija, uporabnikIdBPI, razveljavitev);
            }
            else
            {
                // Any other combination of tag and runtime type fails validation outright.
                throw new Exception("Document validation failed: invalid document type.");
            }
        }

        /// <summary>
        /// Sends a package or dispensing to the server's prepare operation and returns the wrapped
        /// CDA. Both paths go through ExecuteOperationCDA, so E-type backend warnings become an
        /// EReceptiIzjema.
        /// </summary>
        private CDAWrapper PripraviDokument(S01TipDokumenta tipDokumenta, EHealthDocumentBase dokument)
        {
            // In test mode the adapters get only the document Id, not its XML.
            if (testMode)
            {
                POCD_MT000040ClinicalDocument doc = new POCD_MT000040ClinicalDocument();
                doc.typeId = new POCD_MT000040InfrastructureRoottypeId()
                {
                    root = "2.16.840.1.113883.1.3",
                    extension = "POCD_HD000040"
                };

                switch (tipDokumenta)
                {
                    case (S01TipDokumenta.PaketReceptov):
                        return ExecuteOperationCDA(prescribeServiceAdapter.preparePrescriptionOperation, dokument.Id);
                    case (S01TipDokumenta.IzdajaZdravila):
                        return ExecuteOperationCDA(dispenseServiceAdapter.prepareDispenseOperation, dokument.Id);
                    default:
                        throw new Exception("Neznan tip dokumenta.");
                }
            }
            else
            {
                // Outside test mode the full ToHL7String XML is sent through the proxy.
                IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

                switch (tipDokumenta)
                {
                    case (S01TipDokumenta.PaketReceptov):
                        return ExecuteOperationCDA(iKServiceOperations.preparePrescriptionOperation, ToHL7String(dokument));
                    case (S01TipDokumenta.IzdajaZdravila):
                        return ExecuteOperationCDA(iKServiceOperations.prepareDispenseOperation, ToHL7String(dokument));
                    default:
                        throw new Exception("Neznan tip dokumenta.");
                }
            }
        }

        /// <summary>
        /// Submits a signed package or dispensing. A missing signature starts the interactive sign
        /// flow. A supplied signature is verified against freshly rebuilt XML and the session
        /// certificate. A non-empty server reply counts as an error message.
        /// </summary>
        private OddajaDokumentaOdgovor OddajDokument(S01TipDokumenta tipDokumenta, EHealthDocumentBase dokument, string podpis, bool podpisZahtevan)
        {
            string dokumentXML = null;
            // One proxy is taken up front and shared by both branches' server calls.
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

            switch (tipDokumenta)
            {
                case (S01TipDokumenta.PaketReceptov):
                    return Execution.ExecuteAndHandleErrors<OddajaDokumentaOdgovor>(() =>
                    {
                        // Rebuilding the XML here means any change to the package after signing
                        // makes a supplied signature fail verification.
                        dokumentXML = ToHL7String(dokument);

                        if (string.IsNullOrEmpty(podpis))
                        {
                            // The package branch always requires a signature. A cancelled or
                            // failed dialog becomes an exception carrying that response's message,
                            // code and the package Id.
                            PodpisOdgovor pOdgovor = VizualizacijaInPodpisPaketaReceptov(dokument as PaketReceptov);
                            if (pOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                            {
                                throw new Model.Izjeme.SplosnaIzjema(pOdgovor.GetSporocilo(), pOdgovor.GetSporociloCode(), dokument.Id);
                            }

                            podpis = pOdgovor.Podpis;
                            Log.Debug("Document signature: " + podpis);
                        }
                        else
                        {
                            Log.Debug("Received digital signature document: " + podpis);
                            // The check uses the session's certificate, so the signature must come
                            // from the logged-in user and match this exact XML.
                            if (!DigSigHelper.VerifyUserSignature(dokumentXML, podpis, varnostnaShema.GetClientCertificate()))
                            {
                                throw new Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                            }
                        }

                        // The signature string is sent as its UTF-8 bytes.
                        DocWithSignatureParamsType request = new DocWithSignatureParamsType() { cdaDocument = dokumentXML, signature = System.Text.Encoding.UTF8.GetBytes(podpis) };
                        return iKServiceOperations.prescribeWithSignatureOperation(request);
                    },
                    (result, odgovor) =>
                    {
                        // Any non-empty text from the server is treated as an error message for
                        // this document.
                        if (result != null && result.ToString() != string.Empty)
                        {
                            throw new Model.Izjeme.SplosnaIzjema(result.ToString(), dokument.Id);
                        }

                        odgovor.Podpis = podpis;
                        odgovor.Dokument = dokumentXML;
                    },
                    () =>
                    {
                        // Checked together with validation and filling of the doctor's name.
                        // ValidateDocument here does not run PrepareDocument first.
                        SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());

                        ValidateDocument(dokument, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI(), false);
                        // Fills an empty doctor name from the session name.
                        FillEmptyDataFromVS(dokument);
                    });

                // The dispensing branch validates first, signs only when needed, and submits.
                // After success it invalidates the caches.
                case (S01TipDokumenta.IzdajaZdravila):

                    // Validation runs in its own wrapper, so a failure comes back as a response
                    // with its messages, before any signature dialog opens.
                    Model.Odgovor validationResult = Execution.ExecuteAndHandleErrors<Odgovor>(() =>
                        {
                            ValidateDocument(dokument, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI(), false);
                            return null;
                        }, (obj, odg) => { });
                    
                    if (validationResult.Status != S11StatusOperacije.OK)
                    {
                        return new OddajaDokumentaOdgovor()
                        {
                            Status = validationResult.Status,
                            SeznamSporocil = validationResult.SeznamSporocil
                        };
                    }

                    dokumentXML = ToHL7String(dokument);

                    // Evaluated once. The same value later decides whether the request carries a
                    // signature.
                    bool isSignatureRequired = IsSignatureRequired(dokument as IzdajaZdravila);

                    if (podpisZahtevan || isSignatureRequired)
                    {
                        if (string.IsNullOrEmpty(podpis))
                        {
                            PodpisOdgovor pOdgovor = VizualizacijaInPodpisIzdajeZdravila(dokument as IzdajaZdravila);
                            // Any non-OK signing result, including the "SignatureCanceled"
                            // warning, is returned as a response, not thrown.
                            // SpremeniStatusRecepta relies on seeing that warning.
                            if (pOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                            {
                                return new OddajaDokumentaOdgovor
                                {
                                    Status = pOdgovor.Status,
                                    SeznamSporocil = pOdgovor.SeznamSporocil
                                };
                            }
                            podpis = pOdgovor.Podpis;
                            Log.Debug("Document signature: " + podpis);
                        }
                        else
                        {
                            Log.Debug("Received digital signature document: " + podpis);
                            // A supplied signature is checked against the rebuilt XML and the
                            // session certificate, as in the package branch.
                            if (!DigSigHelper.VerifyUserSignature(dokumentXML, podpis, varnostnaShema.GetClientCertificate()))
                            {
                                throw new Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                            }
                        }
                    }
                    else
                    {
                        Log.Debug("Document signature is not required.");
                    }

                    return Execution.ExecuteAndHandleErrors<OddajaDokumentaOdgovor>(() =>
                        {
                            // When no signature is required the request carries null, not empty
                            // bytes.
                            DocWithSignatureParamsType request = new DocWithSignatureParamsType() { cdaDocument = dokumentXML, signature = (podpisZahtevan || isSignatureRequired) ? System.Text.Encoding.UTF8.GetBytes(podpis) : null };

                            return iKServiceOperations.dispenseWithSignatureOperation(request);
                        },
                        (result, odgovor) =>
                        {
                            if (result != null && result.ToString() != string.Empty)
                            {
                                throw new Model.Izjeme.SplosnaIzjema(result.ToString(), dokument.Id);
                            }

                            // PrescriptionInfoCache is cleared whenever any dispensed item's
                            // prescription is cached, so later reads fetch the updated
                            // prescription state.
                            if ((dokument as IzdajaZdravila).IzdanaZdravila.Any((IzdanoZdravilo izdanoZdravilo) => { return PrescriptionInfoCache.Get(izdanoZdravilo.IdPredpisaZdravila) != null; }))
                            {
                                PrescriptionInfoCache.Clear();
                            }

                            // The package cache is cleared after every successful dispensing,
                            // whatever the items.
                            if (PaketiReceptovCache != null)
                            {
                                PaketiReceptovCache.Clear();
                            }

                            odgovor.Podpis = podpis;
                            odgovor.Dokument = dokumentXML;
                        },
                        () =>
                        {
                            // Only the right and the name filling are here. Validation already ran
                            // before signing.
                            SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());

                            FillEmptyDataFromVS(dokument);
                        });

                // Any other document type is reported as Napaka with the code "Unknown doc type",
                // without a server call.
                default:
                    return new OddajaDokumentaOdgovor
                    {
                        Status = S11StatusOperacije.Napaka,
                        SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Id = dokument.Id, Sifra = "Unknown doc type", Opis = "Neznan tip dokumenta." } }
                    };
            }
        }

        /// <summary>
        /// Decides whether a dispensing needs a signature. It returns true as soon as one item has
        /// IzdajaBrezElektronskegaPredpisa false. Examples: items [true, true] give false; [true,
        /// false] give true.
        /// </summary>
        private static bool IsSignatureRequired(IzdajaZdravila izdajaZdravila)
        {
            // A null dispensing, a null item array or an empty item array needs no signature.
            if (izdajaZdravila == null || izdajaZdravila.IzdanaZdravila == null || izdajaZdravila.IzdanaZdravila.Length == 0)
            {
                return false;
            }

            foreach (IzdanoZdravilo iz in izdajaZdravila.IzdanaZdravila)
            {
                if (!iz.IzdajaBrezElektronskegaPredpisa)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fills an empty doctor or pharmacist name from the session's display name.
        /// </summary>
        private void FillEmptyDataFromVS(EHealthDocumentBase dokument)
        {
            ZdravstveniDelavec delavec = null;
            if (dokument is PaketReceptov)
            {
                delavec = (dokument as PaketReceptov).Zdravnik;
            }
            // A dispensing takes its pharmacist here. The two type checks are independent, so a
            // document that is neither leaves delavec null and nothing changes.
            if (dokument is IzdajaZdravila)
            {
                delavec = (dokument as IzdajaZdravila).Farmacevt;
            }

            // Only an empty name is filled, so an explicit caller value is never overwritten.
            if (delavec != null && string.IsNullOrEmpty(delavec.GetNaziv()))
            {
                ParseUserNameIntoDelavec(delavec, varnostnaShema.VrniNaziv());
            }
        }

        /// <summary>
        /// Splits the display name on single spaces: the first token becomes Priimek and the second
        /// Ime. Example: "Surname Given Middle" gives Priimek "Surname" and Ime "Given", and
        /// "Middle" is dropped.
        /// </summary>
        private void ParseUserNameIntoDelavec(ZdravstveniDelavec delavec, string naziv)
        {
            if (string.IsNullOrEmpty(naziv))
                return;
            // Consecutive spaces produce empty tokens. "Surname  Given" sets Ime to an empty
            // string.
            string[] vrednosti = naziv.Split(' ');
            if (vrednosti.Length == 0)
                return;

            delavec.Priimek = vrednosti[0];

            if (vrednosti.Length > 1)
            {
                delavec.Ime = vrednosti[1];
            }
        }

        /// <summary>
        /// Builds, signs and submits a cancellation. Each item is first replaced by the server's
        /// current version. The cancellation gets a new Id, and PrescriptionInfoCache is cleared
        /// when any affected item is cached.
        /// </summary>
        private OddajaDokumentaOdgovor RazveljaviDokument(S01TipDokumenta tipDokumenta, EHealthDocumentBase dokument, string podpis, string razlog)
        {
            // The cancellation is a new document, so it gets a fresh Guid. The caller's object is
            // changed and no longer carries the original Id.
            dokument.Id = Guid.NewGuid().ToString();
            string documentXML = null;

            // Runs outside the wrappers, so a missing session here throws to the caller, not into
            // a response.
            PrepareDocument(dokument, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI());
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

            switch (tipDokumenta)
            {
                case (S01TipDokumenta.PaketReceptov):

                    return Execution.ExecuteAndHandleErrors<OddajaDokumentaOdgovor>(() =>
                    {
                        // Calls VrniRecept for each item, so each lookup runs its own security
                        // check and may hit the cache.
                        PridobiPodatkeZaRazveljavitev(dokument as PaketReceptov);
                        // The XML is built only after the items are refreshed, so visualization,
                        // signing and verification all use server data.
                        documentXML = ToHL7String(dokument, true, razlog);

                        if (string.IsNullOrEmpty(podpis))
                        {
                            PodpisOdgovor pOdgovor = VizualizacijaInPodpisRazveljavitvePaketaReceptov(dokument as PaketReceptov, razlog);
                            if (pOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                            {
                                throw new Model.Izjeme.SplosnaIzjema(pOdgovor.GetSporocilo(), pOdgovor.GetSporociloCode(), dokument.Id);
                            }

                            podpis = pOdgovor.Podpis;
                            Log.Debug("Document signature: " + podpis);
                        }
                        else
                        {
                            Log.Debug("Received digital signature document: " + podpis);
                            if (!DigSigHelper.VerifyUserSignature(documentXML, podpis, varnostnaShema.GetClientCertificate()))
                            {
                                throw new Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                            }
                        }

                        DocWithSignatureParamsType request = new DocWithSignatureParamsType() { cdaDocument = documentXML, signature = System.Text.Encoding.UTF8.GetBytes(podpis) };

                        // A successful cancellation leaves any cached package entry in place. Only
                        // PrescriptionInfoCache is considered below.
                        return iKServiceOperations.cancelPrescriptionOperation(request);
                    },
                    (result, odgovor) =>
                    {
                        if (result != null && result.ToString() != string.Empty)
                        {
                            throw new Model.Izjeme.SplosnaIzjema(result.ToString(), dokument.Id);
                        }

                        odgovor.Podpis = podpis;
                        odgovor.Dokument = documentXML;

                        List<PredpisanoZdravilo> predpisanaZdravilaIz = new List<PredpisanoZdravilo>();
                        foreach (PredpisanoZdravilo predpisanoZdravilo in (dokument as PaketReceptov).PredpisanaZdravila)
                        {
                            predpisanaZdravilaIz.Add(predpisanoZdravilo);
                        }
                        // The cache is cleared when any cancelled item is cached, so VrniRecept
                        // will not return the pre-cancellation prescription.
                        if (predpisanaZdravilaIz.Any((PredpisanoZdravilo predpisanoZdravilo) => { return PrescriptionInfoCache.Get(predpisanoZdravilo.Id) != null; }))
                        {
                            PrescriptionInfoCache.Clear();
                        }
                    },
                    () =>
                    {
                        // Cancelling a package needs RAZVELJAVITEV_RECEPTA. Validation runs in
                        // cancellation mode.
                        SecurityPrecondition(VSPraviceEnum.RAZVELJAVITEV_RECEPTA.ToString());

                        ValidateDocument(dokument, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI(), true);
                        FillEmptyDataFromVS(dokument);
                    });

                case (S01TipDokumenta.IzdajaZdravila):


                    return Execution.ExecuteAndHandleErrors<OddajaDokumentaOdgovor>(() =>
                    {
                        // Each dispensed item is replaced with the server's version, fetched by
                        // its own Id through VrniIzdanoZdravilo.
                        PridobiPodatkeZaRazveljavitev(dokument as IzdajaZdravila);
                        documentXML = ToHL7String(dokument, true, razlog);

                        if (string.IsNullOrEmpty(podpis))
                        {
                            PodpisOdgovor pOdgovor = VizualizacijaInPodpisRazveljavitveIzdajeZdravila(dokument as IzdajaZdravila, razlog);
                            if (pOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                            {
                                throw new Model.Izjeme.SplosnaIzjema(pOdgovor.GetSporocilo(), pOdgovor.GetSporociloCode(), dokument.Id);
                            }

                            podpis = pOdgovor.Podpis;
                            Log.Debug("Document signature: " + podpis);
                        }
                        else
                        {
                            Log.Debug("Received digital signature document: " + podpis);
                            if (!DigSigHelper.VerifyUserSignature(documentXML, podpis, varnostnaShema.GetClientCertificate()))
                            {
                                throw new Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                            }
                        }

                        DocWithSignatureParamsType request = new DocWithSignatureParamsType() { cdaDocument = documentXML, signature = System.Text.Encoding.UTF8.GetBytes(podpis) };

                        // Sends the signed dispensing cancellation through the proxy's
                        // cancelDispenseOperation.
                        return iKServiceOperations.cancelDispenseOperation(request);
                    },
                    (result, odgovor) =>
                    {
                        if (result != null && result.ToString() != string.Empty)
                        {
                            throw new Model.Izjeme.SplosnaIzjema(result.ToString(), dokument.Id);
                        }

                        odgovor.Dokument = documentXML;
                        odgovor.Podpis = podpis;

                        List<IzdanoZdravilo> izdanaPredpisanaZdravilaIz = new List<IzdanoZdravilo>();
                        foreach (IzdanoZdravilo izdanoZdravilo in (dokument as IzdajaZdravila).IzdanaZdravila)
                        {
                            izdanaPredpisanaZdravilaIz.Add(izdanoZdravilo);
                        }
                        // The cache is keyed by prescribed-item id, so each item's
                        // IdPredpisaZdravila is looked up, not its own Id.
                        if (izdanaPredpisanaZdravilaIz.Any((IzdanoZdravilo izdanoZdravilo) => { return PrescriptionInfoCache.Get(izdanoZdravilo.IdPredpisaZdravila) != null; }))
                        {
                            PrescriptionInfoCache.Clear();
                        }
                    },
                    () =>
                    {
                        // Cancelling a dispensing needs RAZVELJAVITEV_IZDAJE.
                        SecurityPrecondition(VSPraviceEnum.RAZVELJAVITEV_IZDAJE.ToString());

                        ValidateDocument(dokument, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI(), true);
                        FillEmptyDataFromVS(dokument);
                    });

                default:
                    return new OddajaDokumentaOdgovor
                    {
                        Status = S11StatusOperacije.Napaka,
                        SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Id = dokument.Id, Sifra = "Unknown doc type", Opis = "Neznan tip dokumenta." } }
                    };
            }
        }

        /// <summary>
        /// Rejection follows the package cancellation flow, but with the reject operation, the
        /// ZAVRNITEV_RECEPTA right and validation with zavrnitev true. Only packages are accepted.
        /// </summary>
        private OddajaDokumentaOdgovor ZavrniDokument(S01TipDokumenta tipDokumenta, EHealthDocumentBase dokument, string podpis, string razlog)
        {
            // Like a cancellation, the rejection is a new document with a fresh Guid, overwriting
            // the caller's Id.
            dokument.Id = Guid.NewGuid().ToString();
            string documentXML = null;

            PrepareDocument(dokument, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI());
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

            // Any other document type falls through to the "Unknown doc type" response at the end.
            if (tipDokumenta == S01TipDokumenta.PaketReceptov)
            {
                return Execution.ExecuteAndHandleErrors<OddajaDokumentaOdgovor>(() =>
                {
                    PridobiPodatkeZaRazveljavitev(dokument as PaketReceptov);
                    documentXML = ToHL7String(dokument, true, razlog);

                    if (string.IsNullOrEmpty(podpis))
                    {
                        PodpisOdgovor pOdgovor = VizualizacijaInPodpisZavrnitvePaketaReceptov(dokument as PaketReceptov, razlog);
                        if (pOdgovor.Status != Model.Enum.S11StatusOperacije.OK)
                        {
                            throw new Model.Izjeme.SplosnaIzjema(pOdgovor.GetSporocilo(), pOdgovor.GetSporociloCode(), dokument.Id);
                        }

                        podpis = pOdgovor.Podpis;
                        Log.Debug("Document signature: " + podpis);
                    }
                    else
                    {
                        Log.Debug("Received digital signature document: " + podpis);
                        if (!DigSigHelper.VerifyUserSignature(documentXML, podpis, varnostnaShema.GetClientCertificate()))
                        {
                            throw new Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                        }
                    }

                    DocWithSignatureParamsType request = new DocWithSignatureParamsType() { cdaDocument = documentXML, signature = System.Text.Encoding.UTF8.GetBytes(podpis) };

                    // Sends the signed rejection through the proxy's rejectPrescriptionOperation.
                    return iKServiceOperations.rejectPrescriptionOperation(request);
                },
                (result, odgovor) =>
                {
                    if (result != null && result.ToString() != string.Empty)
                    {
                        throw new Model.Izjeme.SplosnaIzjema(result.ToString(), dokument.Id);
                    }

                    odgovor.Podpis = podpis;
                    odgovor.Dokument = documentXML;

                    List<PredpisanoZdravilo> predpisanaZdravilaIz = new List<PredpisanoZdravilo>();
                    foreach (PredpisanoZdravilo predpisanoZdravilo in (dokument as PaketReceptov).PredpisanaZdravila)
                    {
                        predpisanaZdravilaIz.Add(predpisanoZdravilo);
                    }
                    if (predpisanaZdravilaIz.Any((PredpisanoZdravilo predpisanoZdravilo) => { return PrescriptionInfoCache.Get(predpisanoZdravilo.Id) != null; }))
                    {
                        PrescriptionInfoCache.Clear();
                    }
                },
                () =>
                {
                    // Rejecting needs ZAVRNITEV_RECEPTA.
                    SecurityPrecondition(VSPraviceEnum.ZAVRNITEV_RECEPTA.ToString());

                    // Both flags are true, so the validator checks the package as a rejection.
                    ValidateDocument(dokument, varnostnaShema.VrniInstitucijo(), varnostnaShema.VrniIdBPI(), true, true);
                    FillEmptyDataFromVS(dokument);
                });
            }

            // Reached only for non-package types. Note that the Id was already replaced above.
            return new OddajaDokumentaOdgovor
            {
                Status = S11StatusOperacije.Napaka,
                SeznamSporocil = new Sporocilo[1] { new Sporocilo() { Id = dokument.Id, Sifra = "Unknown doc type", Opis = "Neznan tip dokumenta." } }
            };
        }

        /// <summary>
        /// Callback for the dispensing XML builder. It loads a package by id without its signature,
        /// so cached entries without a signature are enough.
        /// </summary>
        private PaketReceptov GetPaketReceptov(string paketReceptovId)
        {
            try
            {
                // Goes through VrniPaketReceptov, so it uses the package cache and needs one of
                // the read rights.
                VrniPaketReceptovOdgovor vrniPaketReceptovOdgovor = VrniPaketReceptov(paketReceptovId, false);
                if (vrniPaketReceptovOdgovor.Status == S11StatusOperacije.OK)
                {
                    return vrniPaketReceptovOdgovor.PaketReceptov;
                }
                else
                {
                    // Any non-OK response becomes an exception, because the XML builder cannot
                    // continue without the package.
                    throw new Model.Izjeme.SplosnaIzjema("Napaka pri pridobivanju podatkov o paketu receptov.");
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                Log.Error(e.StackTrace);
                throw e;
            }
        }

        /// <summary>
        /// Replaces each prescribed item of the package, in place, with the server's current
        /// version looked up by item Id.
        /// </summary>
        private void PridobiPodatkeZaRazveljavitev(PaketReceptov paketReceptov)
        {
            if (paketReceptov == null)
            {
                throw new Model.Izjeme.SplosnaIzjema("Nekonsistentni podatki za razveljavitev paketa receptov.");
            }

            // A package with no items passes through unchanged.
            for (int i = 0; i < paketReceptov.PredpisanaZdravila.Length; i++)
            {
                VrniReceptOdgovor vrniReceptOdgovor = VrniRecept(paketReceptov.PredpisanaZdravila[i].Id);
                if (vrniReceptOdgovor.Status != S11StatusOperacije.OK)
                {
                    throw new Model.Izjeme.SplosnaIzjema("Napaka pri pridobivanju podatkov recepta: " + vrniReceptOdgovor.GetSporocilo(), paketReceptov.PredpisanaZdravila[i].Id);
                }
                // The array slot is overwritten, so the caller's package now holds the fetched
                // objects.
                paketReceptov.PredpisanaZdravila[i] = vrniReceptOdgovor.PredpisanoZdravilo;
            }
        }

        /// <summary>
        /// Replaces each dispensed item, in place, with the server's current version.
        /// </summary>
        private void PridobiPodatkeZaRazveljavitev(IzdajaZdravila izdajaZdravila)
        {
            if (izdajaZdravila == null)
            {
                throw new Model.Izjeme.SplosnaIzjema("Nekonsistentni podatki za razveljavitev izdaje zdravil.");
            }

            for (int i = 0; i < izdajaZdravila.IzdanaZdravila.Length; i++)
            {
                VrniIzdanoZdraviloOdgovor vrniIzdanoZdraviloOdgovor = VrniIzdanoZdravilo(izdajaZdravila.IzdanaZdravila[i].Id);
                if (vrniIzdanoZdraviloOdgovor.Status != S11StatusOperacije.OK)
                {
                    throw new Model.Izjeme.SplosnaIzjema("Napaka pri pridobivanju podatkov izdanega zdravila: " + vrniIzdanoZdraviloOdgovor.GetSporocilo(), izdajaZdravila.IzdanaZdravila[i].Id);
                }
                // VrniIzdanoZdravilo reports OK even when no item matched, so a null item is
                // checked separately.
                if (vrniIzdanoZdraviloOdgovor.IzdanoZdravilo == null)
                {
                    throw new Model.Izjeme.SplosnaIzjema("Napaka pri pridobivanju podatkov izdanega zdravila: zdravilo ne obstaja! -  " + izdajaZdravila.IzdanaZdravila[i].Id);
                }
                izdajaZdravila.IzdanaZdravila[i] = vrniIzdanoZdraviloOdgovor.IzdanoZdravilo;
            }
        }

        /// <summary>
        /// Fetches a whole package or dispensing by id, asking for its signature only when
        /// vrniPodpis is true.
        /// </summary>
        private PrescriptionInfo VrniDokument(S01TipDokumenta tipDokumenta, string docId, bool vrniPodpis)
        {
            IOperations iKServiceOperations = OperationsFactory.GetOperationsProxy(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);

            // Sets the signature flag on the proxy before the query is made.
            iKServiceOperations.SetReturnSignature(vrniPodpis);

            switch (tipDokumenta)
            {
                case (S01TipDokumenta.PaketReceptov):
                    return ExecuteOperation(iKServiceOperations.queryPrescriptionByGeneratedId, docId);
                case (S01TipDokumenta.IzdajaZdravila):
                    return ExecuteOperation(iKServiceOperations.queryDispenseById, docId);
                default:
                    throw new Exception("Neznan tip dokumenta.");
            }
        }

        /// <summary>
        /// Runs a query, logging its name with the argument and then with the result. Exceptions
        /// are logged and rethrown unchanged.
        /// </summary>
        private PrescriptionInfo ExecuteOperation(System.Func<string, PrescriptionInfo> operation, string argument)
        {
            Log.Info(new object[] { operation.Method.Name, argument });

            PrescriptionInfo rv = null;
            try
            {
                // A null return is passed through. Callers decide whether null means "does not
                // exist".
                rv = operation.Invoke(argument);
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw;
            }

            Log.Info(new object[] { operation.Method.Name, rv });

            return rv;
        }

        /// <summary>
        /// Runs a prepare operation and converts E-type backend warnings into an exception before
        /// anything is logged as success.
        /// </summary>
        private CDAWrapper ExecuteOperationCDA(System.Func<string, CDAWrapper> operation, string argument)
        {
            Log.Info(new object[] { operation.Method.Name, argument });

            CDAWrapper rv = null;
            try
            {
                rv = operation.Invoke(argument);

                // Runs inside the try so that the EReceptiIzjema it throws reaches the catch
                // below.
                CheckBackendFaults(rv);
            }
            catch (Model.Izjeme.EReceptiIzjema)
            {
                // Backend faults are rethrown without an Error log entry. Only unexpected
                // exceptions are logged.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                throw;
            }

            Log.Info(new object[] { operation.Method.Name, rv });

            return rv;
        }

        /// <summary>
        /// Starts a conversation about a prescription. Organisation, person and BPI come from the
        /// session. The sender type follows the runtime type of posiljatelj, and the right checked
        /// depends on that type.
        /// </summary>
        private Odgovor NovoSporociloZdravstvenegaDelavca(string idPredpisa, string sporocilo, ZdravstveniDelavec posiljatelj)
        {
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                // osebaIme falls back to the session name only when GetNaziv returns null. An
                // empty name is sent as is. The timestamp is the local time now.
                return conversationServiceAdapter.newConversation(new ConversationRequestType()
                {
                    bpiOrganizacija = varnostnaShema.VrniInstitucijo().IdBPI,
                    organizacijaIme = varnostnaShema.VrniInstitucijo().Naziv,
                    bpiOseba = varnostnaShema.VrniIdBPI(),
                    osebaIme = posiljatelj.GetNaziv() ?? varnostnaShema.VrniNaziv(),
                    datum = DateTime.Now,
                    idPredpisa = idPredpisa,
                    sporocilo = sporocilo,
                    tipPosiljatelja = (posiljatelj is Zdravnik ? ConversationRequestTypeTipPosiljatelja.ZDRAVNIK : ConversationRequestTypeTipPosiljatelja.FARMACEVT)
                });
            },
            (returnObj, odg) =>
            {
                return;
            },
            () =>
            {

                // A doctor needs ODDAJA_RECEPTA and a pharmacist needs IZDAJANJE_ZDRAVILA. Any
                // other sender type skips the right check.
                if (posiljatelj is Zdravnik)
                {
                    SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                }
                else if (posiljatelj is Farmacevt)
                {
                    SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());
                }

                // The sender is validated against the session BPI after the right check.
                Validation.MessagingValidator.Validate(posiljatelj, varnostnaShema.VrniIdBPI());
            });
        }

        /// <summary>
        /// Throws only when at least one warning has fault type E. Warnings of any other type stay
        /// in the wrapper for the caller.
        /// </summary>
        private void CheckBackendFaults(CDAWrapper cdaWrapper)
        {
            if (cdaWrapper != null && cdaWrapper.warning != null && (cdaWrapper.warning.Length > 0))
            {
                // Example: warnings of types [E] or [other, E] throw. An empty or null warning
                // array, or one with no E, does not.
                if (cdaWrapper.warning.Any((WarningType w) => { return w.faulttype == WarningTypeFaulttype.E; }))
                {
                    throw new Model.Izjeme.EReceptiIzjema(cdaWrapper);
                }
            }
        }

        /// <summary>
        /// Makes sure the session is valid and that the user holds at least one of the given
        /// rights. An expired SAML token is renewed by logging out and back in with the same
        /// certificate, source and institution.
        /// </summary>
        private void SecurityPrecondition(params string[] requiredGrants)
        {
            bool grantOK = false;

            // Re-login happens before the rights check, so an expired token does not show up as
            // missing rights.
            if (!varnostnaShema.IsSamlTokenValid())
            {
                Log.Info("Varnostna seja je pretekla. Izvajam ponovno prijavo.");
                // Certificate, source and institution are read before Logout, so Login can reuse
                // the same identity.
                string b64EncodedCertPublicKey = Convert.ToBase64String(varnostnaShema.GetClientCertificate().RawData);
                Model.Enum.S35VirCertifikata virCertifikata = varnostnaShema.VirCertifikata;
                Institucija institucija = varnostnaShema.VrniInstitucijo();
                // Both the Logout and Login results are checked. A failure in either aborts the
                // operation with the server's message and code.
                Odgovor loginOdgovor = Logout();
                if (loginOdgovor.Status != S11StatusOperacije.OK)
                {
                    throw new Model.Izjeme.SplosnaIzjema("Napaka ob odjavi pred ponovno prijavo (pretekla varnostna seja): " + loginOdgovor.GetSporocilo(), loginOdgovor.GetSporociloCode(), null);
                }

                loginOdgovor = Login(b64EncodedCertPublicKey, virCertifikata, institucija);
                if (loginOdgovor.Status != S11StatusOperacije.OK)
                {
                    throw new Model.Izjeme.SplosnaIzjema("Napaka ob ponovni prijavi (pretekla varnostna seja): " + loginOdgovor.GetSporocilo(), loginOdgovor.GetSporociloCode(), null);
                }
            }

            // The rights are checked one by one, and the first one held ends the loop. Example:
            // (IZDAJANJE_ZDRAVILA, ODDAJA_RECEPTA) passes for a user who holds only the second.
            if (requiredGrants != null && requiredGrants.Length > 0)
            {
                foreach (string grant in requiredGrants)
                {
                    // The check needs only the security scheme, so no adapters are passed.
                    grantOK = OperationsFactory.GetOperationsProxy(varnostnaShema, null, null, null, null).IsAuthorized(grant);
                    if (grantOK)
                    {
                        break;
                    }
                }
            }
            else
            {
                // With no rights listed, the check passes once the session is valid.
                grantOK = true;
            }

            if (!grantOK)
            {
                throw new Model.Izjeme.SplosnaIzjema("Nimate pravic za izvajanje želene operacije.");
            }
        }

        /// <summary>
        /// Parses an enum by member name. A null, empty or undefined name returns defaultValue and
        /// does not throw.
        /// </summary>
        protected static TEnum ToEnum<TEnum>(string strEnumValue, TEnum defaultValue)
        {
            // Enum.IsDefined with a string matches exact member names, case-sensitive, and never
            // numeric strings. Example: "1" or a lowercase name returns defaultValue.
            if (string.IsNullOrEmpty(strEnumValue) || !Enum.IsDefined(typeof(TEnum), strEnumValue))
                return defaultValue;
            return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
        }
    }
}
