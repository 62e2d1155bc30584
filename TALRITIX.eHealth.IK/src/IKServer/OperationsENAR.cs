/*
 * Implements IOperationsENAR as one shared WCF service object. It sends referral, appointment,
 * attachment and cross-border slot operations through cosServiceAdapter, and varnostnaShema keeps
 * the login session, certificate, institution and permissions. Login authenticates, clears pending
 * user messages and then passes the session's certificate and cookies to the adapter through
 * InitConnection, which is called nowhere else in the class. Most operations fill a request with
 * configured ApiKey values and the institution's IdBPI, serialize it, send it with a version
 * number and throw ENarocanjeIzjema for a reply that is not IsSuccessful, inside
 * Execution.ExecuteAndHandleErrors. Operations given SecurityPrecondition first renew an expired
 * session and then require one of the named permissions.
 */
using log4net;
using TALRITIX.eHealth.IK.DigSig;
using TALRITIX.eHealth.IK.DigSig.CryptoApi;
using TALRITIX.eHealth.IK.DigSig.PinCaching;
using TALRITIX.eHealth.IK.Documents;
using TALRITIX.eHealth.IK.Enarocanje.WSClient;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.External.Messages;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Napotnice;
using TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti;
using TALRITIX.eHealth.IK.Model.Remote;
using TALRITIX.eHealth.IK.Transform;
using TALRITIX.eHealth.IK.Types;
using TALRITIX.eHealth.IK.VarnostnaShema;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace TALRITIX.eHealth.IK.IKServer
{
    /// <summary>
    /// With InstanceContextMode.Single, WCF sends every call from every client to this single
    /// object. testMode, the adapter, its ReturnSignature flag and the login inside varnostnaShema
    /// are therefore common to all callers. One caller's Login or Logout changes the session that
    /// the others use.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class OperationsENAR : IOperationsENAR
    {
        #region Properties

        private static readonly ILog Log;
        /// <summary>
        /// Used only in VrniNapotnico. When true, that method passes no SecurityPrecondition, does
        /// not parse the document and returns only the raw referral text. Only the three-argument
        /// constructor can make it true.
        /// </summary>
        private readonly bool testMode;
        /// <summary>
        /// Session object that authenticates and holds the client certificate, cookie container,
        /// institution, roles and token validity, and that answers permission checks. Most requests
        /// read the institution's IdBPI from it at call time, so they always reflect the current
        /// login.
        /// </summary>
        private readonly IVarnostnaShema varnostnaShema;
        /// <summary>
        /// Client for the remote service, used by every referral, appointment and attachment call.
        /// Its connection is initialised only in Login, from the certificate and cookies in
        /// varnostnaShema after a successful Authenticate.
        /// </summary>
        private readonly ICOSWebService cosServiceAdapter;

        /// <summary>
        /// Static constructor, run once before the type is first used. Apart from naming the logger
        /// after this class, it registers Helpers.UuidRequestCreator for the uuid URI prefix. That
        /// registration applies to WebRequest.Create across the whole AppDomain.
        /// </summary>
        static OperationsENAR()
        {
            Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            System.Net.WebRequest.RegisterPrefix("uuid", new Helpers.UuidRequestCreator());
        }
        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Default wiring: testMode off, a new COSServiceAdapter and a VarnostnaShema for
        /// Application.ENarocanje.
        /// </summary>
        public OperationsENAR() : this(false, new COSServiceAdapter(), new VarnostnaShema.VarnostnaShema(Application.ENarocanje))
        {
        }

        /// <summary>
        /// The arguments are not checked for null. Login skips InitConnection when
        /// cosServiceAdapter is null, and the accessors near the end return defaults when
        /// varnostnaShema is null. Other members that use either object dereference it directly.
        /// </summary>
        public OperationsENAR(bool testMode, ICOSWebService cosServiceAdapter, IVarnostnaShema varnostnaShema)
        {
            this.testMode = testMode;
            this.cosServiceAdapter = cosServiceAdapter;
            this.varnostnaShema = varnostnaShema;
        }

        /// <summary>
        /// Equivalent to the three-argument constructor with testMode false; note that the argument
        /// order is reversed.
        /// </summary>
        public OperationsENAR(IVarnostnaShema varnostnaShema, ICOSWebService cosServiceAdapter)
        {
            this.testMode = false;
            this.cosServiceAdapter = cosServiceAdapter;
            this.varnostnaShema = varnostnaShema;
        }
        #endregion // Constructor

        #region Basic operations

        /// <summary>
        /// Initializes the configuration. Intended for unit-testing only.
        /// </summary>
        /// <param name="configuration">Configuration string.</param>
        public void Configure(string configuration)
        {
            // IKConfig is static, so this replaces the settings used by every request built
            // afterwards, including ApiKey, HealthcareProviderSpecificIndex, NovaVizualizacija and
            // UrlVarnostnaShema, for all callers of the shared instance.
            IKConfig.Configure(configuration);
        }

        /// <summary>
        /// Opens network and authorization connection to the VarnostnaShema.
        /// </summary>
        /// <param name="b64EncodedCertPublicKey">Certificate public key as base64 encoded string.</param>
        /// <param name="institucija">The Institution, whose authorization is requested.</param>
        /// <returns>
        /// The Result object, indicating the status of the operation.
        /// </returns>
        public Odgovor Login(string b64EncodedCertPublicKey, S35VirCertifikata virCertifikata, Institucija institucija)
        {
            // GetCertificateFromPK(virCertifikata) decides the certificate source. Here it only
            // selects the log line; the lambda below repeats the test to actually fetch the
            // certificate.
            if (!PinCachingUtils.GetCertificateFromPK(virCertifikata))
            {
                Log.Info(new object[] { "Izvajam prijavo na VS z uporabo podanega certifikata: " + b64EncodedCertPublicKey });
            }
            else
            {
                Log.Info(String.Format("Izvajam prijavo na VS z uporabo {0} certifikata na PK.", virCertifikata));
            }

            // The first lambda returns Authenticate's bool, the second turns false into an
            // exception, and the third rejects a null institucija or an empty IdBPI.
            // SecurityPrecondition accepts a re-login only when the Status produced here is OK.
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                // get certificate from PK, if requested
                X509Certificate2 certificate = null;
                if (PinCachingUtils.GetCertificateFromPK(virCertifikata))
                {
                    // If GetCertificate returns null, certificate stays null and the caller's
                    // base64 string is kept. The certificate-source mode then falls back to the
                    // supplied value.
                    certificate = BaseSmartCardCryptoProvider.GetCertificate(virCertifikata);
                    if (certificate != null)
                    {
                        // RawData is the DER-encoded full certificate. From here on the parameter
                        // named as a public key holds the whole certificate in base64, and that is
                        // what HandleUserMessages and Authenticate receive.
                        b64EncodedCertPublicKey = Convert.ToBase64String(certificate.RawData);

                        // Installing into the user store happens only when
                        // RegistrirajPKPotrdiloSpecified and RegistrirajPKPotrdilo are both true.
                        // A failed install is only logged, and login carries on.
                        if (IKConfig.Konfiguracija.RegistrirajPKPotrdiloSpecified && IKConfig.Konfiguracija.RegistrirajPKPotrdilo)
                        {
                            try
                            {
                                TALRITIX.eHealth.IK.Helpers.DigSigHelper.InstallCertificate(certificate);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Error installing PK certificate to user store: " + ex.Message);
                            }
                        }
                    }
                }

                // User messages are dealt with before authentication. When any message is left
                // unprocessed, login ends with code UserMessagesNotHandled and Authenticate is not
                // called.
                if (!HandleUserMessages(b64EncodedCertPublicKey, certificate))
                {
                    throw new SplosnaIzjema("Pred nadaljevanjem je potrebno potrditi vsa sporočila.", "UserMessagesNotHandled");
                }

                try
                {
                    // Authenticate gets both the base64 string and the certificate object, which
                    // is null on the base64 path. Only a true result sets up the adapter
                    // connection, so a failed login leaves the adapter unchanged.
                    bool authenticatedVS = varnostnaShema.Authenticate(b64EncodedCertPublicKey, certificate, virCertifikata, institucija, Application.ENarocanje);
                    if (authenticatedVS)
                    {
                        // Taken from varnostnaShema rather than from the local variable, which is
                        // null when the base64 path was used.
                        X509Certificate2 certificate2 = varnostnaShema.GetClientCertificate();

                        if (cosServiceAdapter != null)
                        {
                            cosServiceAdapter.InitConnection(certificate2, varnostnaShema.GetCookieContainer());
                        }
                    }
                    return authenticatedVS;
                }
                catch (SplosnaIzjema ex)
                {
                    // Only InstitutionNotAuthorized is translated, into a VlogaIzjema with code
                    // AddNewRole that carries the URL from VrniUrlZaOddajoVloge. Other
                    // SplosnaIzjema codes are rethrown unchanged, and so is this one when the URL
                    // status is not OK. Exceptions of other types are not caught here.
                    if (ex.Code == "InstitutionNotAuthorized")
                    {
                        // Both the user's IdBPI and the requested institution's IdBPI are
                        // prefilled. email, tel and emso are null, so those parameters are left
                        // out. IsFarmacevt() true gives FARMACEVT in the URL; false gives
                        // ZDRAVNIK.
                        VrniUrlZaOddajoVlogeOdgovor res = VrniUrlZaOddajoVloge(varnostnaShema.VrniIdBPI(), institucija.IdBPI, null, null, null, !varnostnaShema.IsFarmacevt());
                        if (res.Status == S11StatusOperacije.OK)
                        {
                            throw new VlogaIzjema(string.Format("Za organizacijo BPI = '{0}' niste pooblaščeni. Če ste medtem že oddali vlogo na Varnostni shemi, počakajte na njeno odobritev in nato ponovite prijavo v sistem eNaročanje.", institucija.IdBPI), "AddNewRole", res.Url);
                        }
                    }
                    // A bare throw keeps the original exception, its stack trace and its code.
                    throw;
                }
            },
            (result, odg) =>
            {
                // The cast assumes that the first lambda returns a bool. A false result from
                // Authenticate becomes a plain Exception, not a SplosnaIzjema, and therefore has
                // no code.
                if (!(bool)result)
                {
                    throw new Exception("Avtentikacija na varnostno shemo ni uspela.");
                }
            },
            () =>
            {
                // IdBPI is the only institucija member that Login reads itself. The catch block
                // above reads it as well, and the whole object is passed to Authenticate.
                if (institucija == null || string.IsNullOrEmpty(institucija.IdBPI))
                {
                    throw new SplosnaIzjema("Organizacija, za katero se prijavljate, ni podana.");
                }
            });
        }

        /// <summary>
        /// Returns true when GetUserMessages gives null, an empty list, or messages that all end
        /// Processed; otherwise it returns false. Each message processes itself with the
        /// certificate, and processed messages that RequireSignature are submitted. An exception
        /// while handling one message is logged and marks that message non-processed, so the
        /// remaining messages are still handled but the result is false. An exception from
        /// GetUserMessages propagates, and the finally block closes the message connections in
        /// every case.
        /// </summary>
        private bool HandleUserMessages(string b64EncodedCertPublicKey, X509Certificate2 pkCertificate)
        {
            try
            {
                List<VSMessage> messageList = varnostnaShema.GetUserMessages(b64EncodedCertPublicKey, Application.ENarocanje);

                if (messageList != null)
                {
                    foreach (VSMessage message in messageList)
                    {
                        try
                        {
                            // post process message (show or send confirmation)
                            message.Process(b64EncodedCertPublicKey, pkCertificate, Application.ENarocanje);

                            // Only messages that are Processed and require a signature are
                            // submitted. A SubmitSignedMessage failure falls into the catch below
                            // and resets the message, so it also blocks login.
                            if (message.Processed && message.RequireSignature)
                            {
                                // message had to be processed to submit its signature
                                varnostnaShema.SubmitSignedMessage(b64EncodedCertPublicKey, message);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error processing user message " + message.Id.ToString() + ": " + ex.Message);
                            // SetNonProcessed makes the All check below false, no matter which
                            // step failed for this message.
                            message.SetNonProcessed();
                        }
                    }

                    // nothing requiring explicit user confirmation was left unprocessed
                    return messageList.All(message => message.Processed);
                }
            }
            finally
            {
                // Runs on every path, including an exception from GetUserMessages, with the same
                // base64 string that was used to fetch the messages.
                varnostnaShema.CloseUserMessagesConnections(b64EncodedCertPublicKey);
            }
            // Reached only when GetUserMessages returned null. No list means nothing blocks the
            // login.
            return true;
        }

        /// <summary>
        /// Closes network and authorization connection to the VarnostnaShema.
        /// </summary>
        /// <returns>
        /// The Result object, indicating the status of the operation.
        /// </returns>
        public Odgovor Logout()
        {
            // Not wrapped in ExecuteAndHandleErrors, so an exception from varnostnaShema.Logout
            // goes straight to the caller, and a normal return always reports OK.
            // SecurityPrecondition tests this status before logging in again.
            Log.Info(new object[] { "Odjavljam se iz VS." });
            varnostnaShema.Logout();
            return new Odgovor(){ Status = S11StatusOperacije.OK };
        }

        /// <summary>
        /// Builds the URL that Login attaches to AddNewRole, on the host returned by GetVSAddress.
        /// Each prefill parameter is appended only when its value is non-empty. Example: zdravnik
        /// false, institucijaBPI 456 and everything else null give
        /// predefinedUserType=FARMACEVT&amp;preOrgBPI=456. Status is always OK.
        /// </summary>
        public VrniUrlZaOddajoVlogeOdgovor VrniUrlZaOddajoVloge(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso, bool zdravnik)
        { 
            // get environment
            var vsServer = GetVSAddress();

            var url = string.Format("https://{0}/VS.web/prosnjaDodelPrav?predefinedUserType={1}", vsServer, zdravnik ? "ZDRAVNIK" : "FARMACEVT");
            if (!string.IsNullOrEmpty(zdravstveniDelavecBPI)) { url = url + "&preBPI=" + zdravstveniDelavecBPI; }
            if (!string.IsNullOrEmpty(institucijaBPI)) { url = url + "&preOrgBPI=" + institucijaBPI; }
            if (!string.IsNullOrEmpty(email)) { url = url + "&preEmail=" + email; }
            if (!string.IsNullOrEmpty(tel)) { url = url + "&preTel=" + tel; }
            if (!string.IsNullOrEmpty(emso)) { url = url + "&preEMSO=" + emso; }

            return new VrniUrlZaOddajoVlogeOdgovor { Status = S11StatusOperacije.OK, Url = url };
        }

        /// <summary>
        /// Defaults to the first host literal. It switches to the second only when the configured
        /// UrlVarnostnaShema contains the second literal and not the first. The comparison is
        /// case-insensitive because the URL is lowercased first. A null or unmatched URL keeps the
        /// default.
        /// </summary>
        private static string GetVSAddress()
        {
            // get environment
            var res = "storitve.health.example";
            if (IKConfig.Konfiguracija.UrlVarnostnaShema != null)
            {
                // Reassigns the default. It only matters because it keeps the else-if from being
                // tested when the first literal is present.
                if (IKConfig.Konfiguracija.UrlVarnostnaShema.ToLower().Contains("storitve.health.example"))
                {
                    res = "storitve.health.example";
                }
                else if (IKConfig.Konfiguracija.UrlVarnostnaShema.ToLower().Contains("storitve-test.health.example"))
                {
                    res = "storitve-test.health.example";
                }
            }

            return res;
        }

        /// <summary>
        /// Signs referral XML with the session's client certificate and verifies the result before
        /// returning it. It uses a cached PIN when available, requires a private key and a
        /// non-empty referral identifier, signs with XadesHelper using ihIdentifikacija.EnolicniId,
        /// then checks the signature against the same certificate and text. Podpis gets the
        /// signature element's OuterXml and Dokument the unchanged input. No SecurityPrecondition
        /// is passed.
        /// </summary>
        public PodpisOdgovor PodpisNapotnice(string napotnica, IHIdentifikacija ihIdentifikacija)
        {
            return Execution.ExecuteAndHandleErrors<PodpisOdgovor>(() =>
            {

                // Podpis dokumenta
                X509Certificate2 certificate2 = varnostnaShema.GetClientCertificate();
                S35VirCertifikata virCert = varnostnaShema.VirCertifikata;

                // Check whether PIN is supplied in cache
                bool setPIN = false;
                // The PIN object is disposed at the end of the block, after SetPrivateKeyPin has
                // used it. setPIN tells the signing call below whether a cached PIN was applied.
                using (var pin = PinCachingUtils.GetCachedCertificatePin(virCert, certificate2))
                {
                    if (pin != null)
                    {
                        PinCachingUtils.SetPrivateKeyPin(certificate2, pin);
                        setPIN = true;
                    }
                }

                // Null means the certificate has no usable private key, and nothing is signed.
                // Because of the explicit cast, the key must be an RSACryptoServiceProvider to get
                // past this line.
                if ((System.Security.Cryptography.RSACryptoServiceProvider)certificate2.PrivateKey == null)
                {
                    throw new ENarocanjeIzjema("Za digitalno potrdilo " + certificate2.SubjectName.Name + " nimate privatnega ključa.");
                }

                string doc = napotnica;

                var xmlDoc = new System.Xml.XmlDocument();
                // LoadXml throws XmlException for malformed input, so a document that is not
                // well-formed is not signed.
                xmlDoc.LoadXml(doc);
                var namespaceManager = new System.Xml.XmlNamespaceManager(xmlDoc.NameTable);
                namespaceManager.AddNamespace("oe", "http://schemas.openehr.org/v1");
                namespaceManager.AddNamespace("r", "http://schemas.oceanehr.com/templates");
                // The XPath begins at the document element r:Referral_document and leads to the
                // identifier's oe:value. A missing node or empty text means the referral has no
                // identifier yet, and it is rejected before signing.
                var refIdNode = xmlDoc.SelectSingleNode("r:Referral_document/r:context/r:Specific_details/r:referral_unique_identifier/r:value/oe:value", namespaceManager);
                if (refIdNode == null || string.IsNullOrEmpty(refIdNode.InnerText))
                {
                    throw new SplosnaIzjema("Napotnica ni pripravljena za podpis.");
                }

                // The original text is signed as UTF-8 bytes rather than the parsed xmlDoc. The
                // last argument is !setPIN, so it is true only when no cached PIN was applied.
                // ihIdentifikacija is dereferenced here and must not be null.
                var signedDoc = XadesHelper.Sign(Encoding.UTF8.GetBytes(doc), "Signature", ihIdentifikacija.EnolicniId, certificate2, null, !setPIN);

                namespaceManager = new System.Xml.XmlNamespaceManager(xmlDoc.NameTable);
                namespaceManager.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");

                // Checked with the same certificate and the original text. A signature that does
                // not verify is never returned.
                if (!VarnostnaShema.SignatureVerification.VerifyXmlSignature(signedDoc.DocumentElement, certificate2, null, doc))
                {
                    throw new SplosnaIzjema("Preverjanje podpisa je bilo neuspešno.");
                }

                // The pair hands the signature element and the input text to the handler, which
                // casts the result back to KeyValuePair<XmlElement, string>. The two types have to
                // match.
                return new KeyValuePair<XmlElement, String>(signedDoc.DocumentElement, doc);
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Podpis = ((KeyValuePair<XmlElement, string>)result).Key.OuterXml;
                    odg.Dokument = ((KeyValuePair<XmlElement, string>)result).Value;
                }
            });
        }

        #endregion // Basic operations

        #region Appointments

        /// <summary>
        /// Requests free slots for a procedure in a region at a given urgency. RequestCreator
        /// builds the request and parses the reply for RequestCreator.Version. No IsSuccessful
        /// check and no SecurityPrecondition are used, and a null reply leaves ProstiTermini unset.
        /// </summary>
        public VrniProsteBlokTermineOdgovor VrniProsteBlokTermine(S34Regija regija, string sifraStoritve, S22StopnjaNujnosti stopnjaNujnosti)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<VrniProsteBlokTermineOdgovor>(() => 
            {
                return cosServiceAdapter.GetFreeSlotForProcedure(RequestCreator.Version, RequestCreator.CreateGetFreeSlotForProcedureMessage(regija, sifraStoritve, stopnjaNujnosti));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.ProstiTermini = RequestCreator.ParseFreeSlotForProcedureResponse(result.ToString());
                }
            });
        }

        /// <summary>
        /// Requests a prereservation. The requesting user's IdBPI comes from the session and every
        /// other value from the arguments; zaNavedenimCasom stays nullable in the builder call. A
        /// null reply leaves ProstiTermini unset.
        /// </summary>
        public PriklicTerminaOdgovor PriklicTermina(string sifraInstitucije, string sifraStoritve, string idNapotnice, S22StopnjaNujnosti nujnost, DateTime zacetniDatum, Pacient pacient, string diagnoza, string cas, bool? zaNavedenimCasom)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<PriklicTerminaOdgovor>(() => 
            {
                return cosServiceAdapter.GetPrereservationForProcedure(RequestCreator.Version,
                    RequestCreator.CreateGetPrereservationForProcedureMessage(sifraInstitucije, sifraStoritve, varnostnaShema.VrniIdBPI(), idNapotnice, nujnost,
                        zacetniDatum, pacient, diagnoza, cas, zaNavedenimCasom));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.ProstiTermini = RequestCreator.ParsePrereservationForProcedureResponse(result.ToString());
                }
            });
        }

        /// <summary>
        /// Books a slot. RequestCreator.Version 1 selects the older message: both enums shrink to
        /// "differs from default" flags, and zeliDolocenegaZdravnika and seznanjenOstaliTermini are
        /// not sent. Other versions send the enums and both flags. Example: under version 1, a
        /// medicinskoPogojeno equal to default(S39MedicinskoPogojeno) becomes false. Both lambdas
        /// test the version so that the parser matches the request.
        /// </summary>
        public RezervirajTerminOdgovor RezervirajTermin(ProstiTermin prostiTermin, Pacient pacient, string idNapotnice, string diagnoza, bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, DateTime datumRezervacije, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<RezervirajTerminOdgovor>(() =>
            {
                return cosServiceAdapter.BookReservation(RequestCreator.Version, RequestCreator.Version == 1 ?
                       RequestCreator.CreateBookReservationMessage(prostiTermin, pacient, varnostnaShema.VrniIdBPI(), idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta != default(S38ZeljePacienta), medicinskoPogojeno != default(S39MedicinskoPogojeno), datumRezervacije, varnostnaShema.VrniInstitucijo().IdBPI) :
                       RequestCreator.CreateBookReservationV2Message(prostiTermin, pacient, varnostnaShema.VrniIdBPI(), idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta, medicinskoPogojeno, datumRezervacije, varnostnaShema.VrniInstitucijo().IdBPI, zeliDolocenegaZdravnika, seznanjenOstaliTermini));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.RezerviranTermin = RequestCreator.Version == 1 ?
                                            RequestCreator.ParseBookReservationResponse(result.ToString()) :
                                            RequestCreator.ParseBookReservationV2Response(result.ToString());
                    // Datum, DatumDolocen and Status are overwritten from the requested
                    // prostiTermin whatever the parser produced. prostiTermin and the parsed
                    // result must both be non-null.
                    odg.RezerviranTermin.Datum = prostiTermin.Datum;
                    odg.RezerviranTermin.DatumDolocen = prostiTermin.DatumDolocen;
                    odg.RezerviranTermin.Status = prostiTermin.Status;
                }
            });
        }

        /// <summary>
        /// Cancels a reservation. The parsed reply is assigned to Status as is, so this method
        /// raises no exception of its own for a refused cancellation; a null reply leaves Status
        /// untouched by this handler.
        /// </summary>
        public Odgovor RazveljaviTermin(RezerviranTermin rezerviranTermin, S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                return cosServiceAdapter.CancelReservation(RequestCreator.Version,
                    RequestCreator.CreateCancelReservationMessage(rezerviranTermin, varnostnaShema.VrniInstitucijo().IdBPI, razlogSifra, razlogOpis));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    odg.Status = RequestCreator.ParseCancelReservationResponse(result.ToString());
                }
            });
        }

        /// <summary>
        /// Reports an appointment created for a referral, split by version like RezervirajTermin.
        /// Version 1 reduces both enums to flags and leaves out zeliDolocenegaZdravnika,
        /// seznanjenOstaliTermini and terminPoPotekuZakonskihRokov. The handler picks the reply
        /// type for the same version, and a failed reply becomes ENarocanjeIzjema with
        /// FailureReason and ErrorCode.
        /// </summary>
        public Odgovor UstvariObiskNaNapotnici(RezerviranTermin rezerviranTermin, string idNapotnice, string diagnoza, bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini, bool? terminPoPotekuZakonskihRokov)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                return cosServiceAdapter.AppointmentCreatedForReferral(RequestCreator.Version,
                       RequestCreator.Version == 1 ?
                       RequestCreator.CreateAppointmentCreatedForReferralMessage(rezerviranTermin, varnostnaShema.VrniIdBPI(), idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta != default(S38ZeljePacienta), medicinskoPogojeno != default(S39MedicinskoPogojeno), varnostnaShema.VrniInstitucijo().IdBPI) :
                       RequestCreator.CreateAppointmentCreatedForReferralV2Message(rezerviranTermin, varnostnaShema.VrniIdBPI(), idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta, medicinskoPogojeno, varnostnaShema.VrniInstitucijo().IdBPI, zeliDolocenegaZdravnika, seznanjenOstaliTermini, terminPoPotekuZakonskihRokov));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    if (RequestCreator.Version == 1)
                    {
                        var afcResponse = SerializationHelper.Deserialize<AppointmentCreatedForReferralResponse>(result.ToString());
                        if (!afcResponse.IsSuccessful)
                        {
                            throw new ENarocanjeIzjema(afcResponse.FailureReason, null, afcResponse.ErrorCode);
                        }
                    }
                    else
                    {
                        var afcResponse = SerializationHelper.Deserialize<AppointmentCreatedForReferralV2Response>(result.ToString());
                        if (!afcResponse.IsSuccessful)
                        {
                            throw new ENarocanjeIzjema(afcResponse.FailureReason, null, afcResponse.ErrorCode);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Reschedules by serializing an AppointmentRescheduledRequest directly, with tipTermina
        /// sent as ResponseCode. This request carries no ApiKey or provider index, unlike most
        /// requests in this class. rezerviranTermin must not be null.
        /// </summary>
        public Odgovor PrestaviTermin(RezerviranTermin rezerviranTermin, DateTime novDatum, string tipTermina)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                var rescheduleRequest = new AppointmentRescheduledRequest()
                {
                    AppointmentUniqueIdentifier = rezerviranTermin.IdTermina,
                    NewAppointmentDate = novDatum,
                    ResponseCode = tipTermina
                };
                return cosServiceAdapter.AppointmentRescheduled(RequestCreator.Version, SerializationHelper.Serialize<AppointmentRescheduledRequest>(rescheduleRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var rrResponse = SerializationHelper.Deserialize<AppointmentRescheduledResponse>(result.ToString());
                    if (!rrResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(rrResponse.FailureReason, null, rrResponse.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// Same AppointmentRescheduled adapter call as PrestaviTermin. The message comes from
        /// RequestCreator using the old and new appointments and both enums, and the reply is read
        /// as AppointmentRescheduledV2Response.
        /// </summary>
        public Odgovor PrestaviTerminV2(RezerviranTermin rezerviranTermin, RezerviranTermin novRezerviranTermin, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                var xmlMessage = RequestCreator.CreateAppointmentRescheduledV2Message(rezerviranTermin, novRezerviranTermin, zahtevaPacienta, medicinskoPogojeno);
                return cosServiceAdapter.AppointmentRescheduled(RequestCreator.Version, xmlMessage);
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var rrResponse = SerializationHelper.Deserialize<AppointmentRescheduledV2Response>(result.ToString());
                    if (!rrResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(rrResponse.FailureReason, null, rrResponse.ErrorCode);
                    }
                }
            });
        }

        public Odgovor RazveljaviObiskNaNapotnici(RezerviranTermin rezerviranTermin, string idNapotnice, string razveljavitelj, S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                // Shared header of the referral requests below: ApiKey and
                // HealthcareProviderSpecificIndex are read from the static configuration, and
                // HealthcareProviderIndex from the currently logged-in institution on each call.
                // The reason enum is sent as its XML value from GetXmlValue, not as its number.
                var cancelRequest = new CancelAppointmentForReferralRequest()
                {
                    AppointmentUniqueIdentifier = rezerviranTermin.IdTermina,
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    CancelledBy = razveljavitelj,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    CancellationReasonCode = razlogSifra.GetXmlValue(),
                    CancellationReasonDescription = razlogOpis,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex,
                };
                return cosServiceAdapter.CancelAppointmentForReferral(RequestCreator.Version, SerializationHelper.Serialize<CancelAppointmentForReferralRequest>(cancelRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var ccarResponse = SerializationHelper.Deserialize<CancelAppointmentForReferralResponse>(result.ToString());
                    if (!ccarResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(ccarResponse.FailureReason, null, ccarResponse.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// Reports a referral as used. ControlNotNeeded and StartTreatment are always Specified, so
        /// a false value is still sent. EarliestControlDate is included only when
        /// datumNaslKontrolnegaPregledaDolocen is true; otherwise datumNaslKontrolnegaPregleda is
        /// ignored.
        /// </summary>
        public Odgovor NapotnicaPorabljena(string idNapotnice, string izvajalecId, DateTime datumIzvedbe, string sifraStoritve, DateTime datumNaslKontrolnegaPregleda, bool datumNaslKontrolnegaPregledaDolocen, bool brezNaslKontrolnegaPregleda, bool zacetekZdravljenja)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                var usedRequest = new ReferralUsedRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    RealisationDateTime = datumIzvedbe,
                    RealisationDocIdentifier = izvajalecId,
                    MedicalProcedureCode = sifraStoritve,
                    ControlNotNeeded = brezNaslKontrolnegaPregleda,
                    ControlNotNeededSpecified = true,
                    StartTreatment = zacetekZdravljenja,
                    StartTreatmentSpecified = true,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex,
                };
                // XmlSerializer leaves out a member whose Specified property is false, so the date
                // is only written when this flag is raised together with it.
                if (datumNaslKontrolnegaPregledaDolocen)
                {
                    usedRequest.EarliestControlDate = datumNaslKontrolnegaPregleda;
                    usedRequest.EarliestControlDateSpecified = true;
                }
                return cosServiceAdapter.ReferralUsed(RequestCreator.Version, SerializationHelper.Serialize<ReferralUsedRequest>(usedRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var fuResponse = SerializationHelper.Deserialize<ReferralUsedResponse>(result.ToString());
                    if (!fuResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(fuResponse.FailureReason, null, fuResponse.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// Reverses a referral-used report. razveljavitelj is sent as CancelledBy, with the usual
        /// header and reply check.
        /// </summary>
        public Odgovor RazveljaviPoraboNapotnice(string idNapotnice, string razveljavitelj)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                var cancelUsageRequest = new CancelReferralUsageRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    CancelledBy = razveljavitelj,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex,
                };
                return cosServiceAdapter.CancelReferralUsage(RequestCreator.Version, SerializationHelper.Serialize<CancelReferralUsageRequest>(cancelUsageRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var cruResponse = SerializationHelper.Deserialize<CancelReferralUsageResponse>(result.ToString());
                    if (!cruResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(cruResponse.FailureReason, null, cruResponse.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// RequestCreator builds the admission message from the session institution's IdBPI, the
        /// referral id, izvajalec and the admission date. The reply is checked as a
        /// ReferralAdmissionResponse.
        /// </summary>
        public Odgovor SprejemPacientaNaNapotnico(string idNapotnice, Izvajalec izvajalec, DateTime datumSprejema)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                var admissionRequest = RequestCreator.CreateReferralAdmissionMessage(varnostnaShema.VrniInstitucijo().IdBPI, idNapotnice, izvajalec, datumSprejema);
                return cosServiceAdapter.PatientAdmittedForReferral(RequestCreator.Version, admissionRequest);
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var paResponse = SerializationHelper.Deserialize<ReferralAdmissionResponse>(result.ToString());
                    if (!paResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(paResponse.FailureReason, null, paResponse.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// Reverses an admission. razveljavitelj is sent as CancelledBy, and the reply is checked
        /// as a CancelAdmissionResponse.
        /// </summary>
        public Odgovor RazveljaviSprejemPacientaNaNapotnico(string idNapotnice, string razveljavitelj)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                var cancelAdmissionRequest = new CancelAdmissionRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    CancelledBy = razveljavitelj,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                };
                return cosServiceAdapter.CancelAdmissionForReferral(RequestCreator.Version, SerializationHelper.Serialize<CancelAdmissionRequest>(cancelAdmissionRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var caResponse = SerializationHelper.Deserialize<CancelAdmissionResponse>(result.ToString());
                    if (!caResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(caResponse.FailureReason, null, caResponse.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// Uploads an attachment to a referral. The empty-idNapotnice check runs before
        /// ExecuteAndHandleErrors, so that ENarocanjeIzjema is thrown to the caller directly. The
        /// update, delete and list methods below check inside the lambda instead.
        /// </summary>
        public OddajaPrilogeOdgovor OddajPrilogoNapotnice(string idNapotnice, byte[] priloga, DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov)
        {
            Log.Info("Entering method...");
            if (String.IsNullOrEmpty(idNapotnice))
            {
                throw new ENarocanjeIzjema("Identifikacija e-napotnice ni podana.");
            }
            return Execution.ExecuteAndHandleErrors<OddajaPrilogeOdgovor>(() =>
            {
                var createReferralAttachmentRequest = new CreateReferralAttachmentRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    CreationDateTime = datumNastanka,
                    DocumentTitle = naslov,
                    MetadataClassCode = metadataClassCode,
                    MetadataTypeCode = metadataTypeCode,
                    AttachmentContent = priloga,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                };
                return cosServiceAdapter.CreateReferralAttachment(RequestCreator.Version, SerializationHelper.Serialize<CreateReferralAttachmentRequest>(createReferralAttachmentRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var pcResponse = SerializationHelper.Deserialize<CreateReferralAttachmentResponse>(result.ToString());
                    if (!pcResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(pcResponse.FailureReason, null, pcResponse.ErrorCode);
                    }

                    // The three handle values in the reply identify the stored attachment. The
                    // update, delete and fetch methods below read these same fields from their
                    // IHIdentifikacija argument.
                    odg.IhIdentifikacija = new IHIdentifikacija
                    {
                        Id = pcResponse.XdsDocumentHandleId,
                        EnolicniId = pcResponse.XdsDocumentHandleUniqueId,
                        RepozitorijEnolicniId = pcResponse.XdsDocumentHandleRepositoryUniqueId
                    };
                }
            });
        }

        /// <summary>
        /// Replaces an attachment. The New* fields hold the new content and metadata, the Old*
        /// fields name the attachment being replaced, and razlogZaSpremembo goes out as Reason. The
        /// handle returned comes from the reply, not from the argument.
        /// </summary>
        public OddajaPrilogeOdgovor PopraviPrilogoNapotnice(string idNapotnice, byte[] priloga, DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov, IHIdentifikacija ihIdentifikacija, string razlogZaSpremembo)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<OddajaPrilogeOdgovor>(() =>
            {
                if (ihIdentifikacija == null)
                {
                    throw new ENarocanjeIzjema("Identifikacija obstoječe priloge ni podana.");
                }
                if (String.IsNullOrEmpty(idNapotnice))
                {
                    throw new ENarocanjeIzjema("Identifikacija e-napotnice ni podana.");
                }

                var updateReferralAttachmentRequest = new UpdateReferralAttachmentRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    NewCreationDateTime = datumNastanka,
                    NewDocumentTitle = naslov,
                    NewMetadataClassCode = metadataClassCode,
                    NewMetadataTypeCode = metadataTypeCode,
                    NewAttachmentContent = priloga,
                    OldAttachmentHandleId = ihIdentifikacija.Id,
                    OldAttachmentHandleUniqueId = ihIdentifikacija.EnolicniId,
                    OldAttachmentHandleRepositoryUniqueId = ihIdentifikacija.RepozitorijEnolicniId,
                    Reason = razlogZaSpremembo,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                };
                return cosServiceAdapter.UpdateReferralAttachment(RequestCreator.Version, SerializationHelper.Serialize<UpdateReferralAttachmentRequest>(updateReferralAttachmentRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var pcResponse = SerializationHelper.Deserialize<UpdateReferralAttachmentResponse>(result.ToString());
                    if (!pcResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(pcResponse.FailureReason, null, pcResponse.ErrorCode);
                    }

                    odg.IhIdentifikacija = new IHIdentifikacija
                    {
                        Id = pcResponse.XdsDocumentHandleId,
                        EnolicniId = pcResponse.XdsDocumentHandleUniqueId,
                        RepozitorijEnolicniId = pcResponse.XdsDocumentHandleRepositoryUniqueId
                    };
                }
            });
        }

        /// <summary>
        /// Deletes the attachment named by its three handle values. Both arguments are checked
        /// first, and razlogZaBrisanje is sent as Reason.
        /// </summary>
        public Odgovor BrisiPrilogoNapotnice(string idNapotnice, IHIdentifikacija ihIdentifikacija, string razlogZaBrisanje)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                if (ihIdentifikacija == null)
                {
                    throw new ENarocanjeIzjema("Identifikacija priloge ni podana.");
                }
                if (String.IsNullOrEmpty(idNapotnice))
                {
                    throw new ENarocanjeIzjema("Identifikacija e-napotnice ni podana.");
                }

                var deleteReferralAttachmentRequest = new DeleteReferralAttachmentRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    AttachmentHandleId = ihIdentifikacija.Id,
                    AttachmentHandleUniqueId = ihIdentifikacija.EnolicniId,
                    AttachmentHandleRepositoryUniqueId = ihIdentifikacija.RepozitorijEnolicniId,
                    Reason = razlogZaBrisanje,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                };
                return cosServiceAdapter.DeleteReferralAttachment(RequestCreator.Version, SerializationHelper.Serialize<DeleteReferralAttachmentRequest>(deleteReferralAttachmentRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var pcResponse = SerializationHelper.Deserialize<DeleteReferralAttachmentResponse>(result.ToString());
                    if (!pcResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(pcResponse.FailureReason, null, pcResponse.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// Returns one attachment's content, type and title. Only ihIdentifikacija is validated;
        /// idNapotnice is passed through even when null or empty.
        /// </summary>
        public VrniPrilogoOdgovor VrniPrilogoNapotnice(IHIdentifikacija ihIdentifikacija, string idNapotnice)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<VrniPrilogoOdgovor>(() =>
            {
                if (ihIdentifikacija == null)
                {
                    throw new ENarocanjeIzjema("Identifikacija priloge ni podana.");
                }
                var getReferralAttachmentRequest = new GetReferralAttachmentRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    HandleId = ihIdentifikacija.Id,
                    HandleUniqueId = ihIdentifikacija.EnolicniId,
                    HandleRepositoryUniqueId = ihIdentifikacija.RepozitorijEnolicniId,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                };
                return cosServiceAdapter.GetReferralAttachment(RequestCreator.Version, SerializationHelper.Serialize<GetReferralAttachmentRequest>(getReferralAttachmentRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var pcResponse = SerializationHelper.Deserialize<GetReferralAttachmentResponse>(result.ToString());
                    if (!pcResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(pcResponse.FailureReason, null, pcResponse.ErrorCode);
                    }

                    odg.Priloga = pcResponse.Content;
                    odg.Tip = pcResponse.Type;
                    odg.Naslov = pcResponse.Title;
                }
            });
        }

        /// <summary>
        /// Lists a referral's attachments as PovzetekPriloge summaries, each carrying an
        /// IHIdentifikacija built from its handle values.
        /// </summary>
        public VrniVsePrilogeOdgovor VrniVsePrilogeNapotnice(string idNapotnice)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<VrniVsePrilogeOdgovor>(() =>
            {
                if (String.IsNullOrEmpty(idNapotnice))
                {
                    throw new ENarocanjeIzjema("Identifikacija napotnice ni podana.");
                }

                var getReferralAttachmentListRequest = new GetReferralAttachmentListRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = idNapotnice,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                };
                return cosServiceAdapter.GetReferralAttachmentList(RequestCreator.Version, SerializationHelper.Serialize<GetReferralAttachmentListRequest>(getReferralAttachmentListRequest));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var pcResponse = SerializationHelper.Deserialize<GetReferralAttachmentListResponse>(result.ToString());
                    if (!pcResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(pcResponse.FailureReason, null, pcResponse.ErrorCode);
                    }

                    // When Attachments is null or empty, Priloge is left unset instead of becoming
                    // an empty array, so callers must handle null.
                    if (pcResponse.Attachments != null && pcResponse.Attachments.Length > 0)
                    {
                        odg.Priloge = pcResponse.Attachments.Select(attachment => new PovzetekPriloge
                        {
                            DatumNastanka = attachment.CreationDateTime,
                            HealthcareFacilityTypeCode = attachment.HealthcareFaciliyTypeCode,
                            IdNapotnice = attachment.ReferralUniqueIdentifier,
                            MetadataClassCode = attachment.MetadataClassCode,
                            MetadataTypeCode = attachment.MetadataTypeCode,
                            PracticeSettingCode = attachment.PracticeSettingCode,
                            Naslov = attachment.Title,
                            IHIdentifikacija = new IHIdentifikacija 
                            { 
                                Id = attachment.HandleId,
                                EnolicniId = attachment.HandleUniqueId,
                                RepozitorijEnolicniId = attachment.HandleRepositoryUniqueId
                            }
                        }).ToArray();
                    }
                }
            });
        }

        /// <summary>
        /// Turns referral XML into text with a compiled XSLT selected by tipVizualizacije, with
        /// XsltHelper exposed to the stylesheet. No SecurityPrecondition is passed, and malformed
        /// XML fails during the transform.
        /// </summary>
        public VizualizacijaOdgovor VizualizacijaNapotnice(string napotnica, OperacijeNapotnica tipVizualizacije)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<VizualizacijaOdgovor>(() =>
            {
                var sr = new StringReader(napotnica);
                var reader = System.Xml.XmlReader.Create(sr);

                var sb = new StringBuilder();
                var writer = System.Xml.XmlWriter.Create(sb);

                var xslt = new XslCompiledTransform();

                // Only the Oddaja type depends on configuration: NovaVizualizacija true loads
                // Napotnica201602, and false loads the Transform.Napotnica stylesheet. Popravek
                // and Razveljavitev each use one fixed stylesheet. Any other value throws before a
                // transform is attempted.
                if (tipVizualizacije == OperacijeNapotnica.Oddaja)
                {
                    if (IKConfig.Konfiguracija.KonfiguracijaNapotnice.NovaVizualizacija)
                    {
                        xslt.Load(typeof(Napotnica201602));
                    }
                    else
                    {
                        xslt.Load(typeof(Transform.Napotnica));
                    }
                }
                else if (tipVizualizacije == OperacijeNapotnica.Popravek)
                {
                    xslt.Load(typeof(PopravekNapotnice201602));
                }
                else if (tipVizualizacije == OperacijeNapotnica.Razveljavitev)
                {
                    xslt.Load(typeof(RazveljavitevNapotnice201602));
                }
                else
                {
                    throw new Exception("Neznan tip vizualizacije.");
                }

                var args = new XsltArgumentList();
                // Stylesheets call XsltHelper methods through the namespace URI
                // urn:XsltHelperExtensionObj. A stylesheet that binds another URI for them will
                // not reach the object.
                args.AddExtensionObject("urn:XsltHelperExtensionObj", new XsltHelper());

                xslt.Transform(reader, args, writer);

                // Closing the writer flushes buffered output into sb; reading sb earlier could
                // give incomplete text.
                writer.Close();
                sr.Close();

                return sb.ToString();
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
        ///  Preveri, če morda obstaja smernica za storitev (neizdelan API operacije v COS)
        /// </summary>
        /// <param name="sifraStoritve">Šifra storitve</param>
        public PreveriSmerniceZaStoritevOdgovor PreveriSmerniceZaStoritev(string sifraStoritve)
        {
            // Passes DocumentFactoryNapotnice.CreatorVersion to the adapter rather than
            // RequestCreator.Version, like the other SecurityPrecondition-guarded reads. The reply
            // provides GuidelineId and GuidelineText. Failures get a prefix that marks them as
            // guideline errors.
            Log.Info("Entering method...");
            Log.Info(new object[] { sifraStoritve });
            return Execution.ExecuteAndHandleErrors<PreveriSmerniceZaStoritevOdgovor>(() =>
            {
                var request = new GetGuidelineForProcedureRequest
                {
                    MedicalProcedureCode = sifraStoritve
                };

                return cosServiceAdapter.GetGuidelineForProcedure(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<GetGuidelineForProcedureRequest>(request));
            },
            (result, odgovor) =>
            {
                if (result != null)
                {
                    var getGuidelineResponse = SerializationHelper.Deserialize<GetGuidelineForProcedureResponse>(result.ToString());

                    if (!getGuidelineResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema("Napaka pri pripravi dokumenta (guideline): " + getGuidelineResponse.FailureReason, null, getGuidelineResponse.ErrorCode);
                    }
                    Log.Debug(String.Format("Got referral guideline for medical procedure code {0} : {1} - {2}", sifraStoritve, getGuidelineResponse.GuidelineId, getGuidelineResponse.GuidelineText));
                    odgovor.SmernicaId = getGuidelineResponse.GuidelineId;
                    odgovor.Opis = getGuidelineResponse.GuidelineText;
                }
            },
            () => // security precondition
            {
                // Requires ODDAJA_RECEPTA. SecurityPrecondition may first log out and back in when
                // the token has expired.
                SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Fetches one referral through VrniDokument, which also sets the shared ReturnSignature
        /// flag from vrniPodpis. In testMode no precondition is passed, and only Napotnica.Id is
        /// filled, holding the full document text. Otherwise DocumentFactoryNapotnice reads the XML
        /// into a Napotnica, the validity dates, VZS and status are copied, and Podpis stays null.
        /// </summary>
        public VrniNapotnicoOdgovor VrniNapotnico(string napotnicaId, bool vrniPodpis)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { napotnicaId });
            if (testMode)
            {
                // test
                return Execution.ExecuteAndHandleErrors<VrniNapotnicoOdgovor>(() => VrniDokument(S01TipDokumenta.Napotnica, napotnicaId, vrniPodpis),
                (result, odgovor) =>
                {
                    // VrniDokument returns a VrniNapotnicoOdgovor as an intermediate carrier.
                    // Anything else, or a blank Dokument, counts as a missing document.
                    if (result == null || !(result is VrniNapotnicoOdgovor))
                    {
                        throw new SplosnaIzjema("Neznan rezultat pri pridobivanju dokumenta.");
                    }
                    var res = result as VrniNapotnicoOdgovor;
                    if (res == null || string.IsNullOrEmpty(res.Dokument.ToString()))
                    {
                        throw new SplosnaIzjema("Dokument ne obstaja.", napotnicaId);
                    }
                    odgovor.Napotnica = new Model.Napotnice.Dokumenti.Napotnica { Id = res.Dokument.ToString() };
                });
            }
            // operacija
            return Execution.ExecuteAndHandleErrors<VrniNapotnicoOdgovor>(() => VrniDokument(S01TipDokumenta.Napotnica, napotnicaId, vrniPodpis),
            (result, odgovor) =>
            {
                if (result == null || !(result is VrniNapotnicoOdgovor))
                {
                    throw new SplosnaIzjema("Neznan rezultat pri pridobivanju dokumenta.");
                }
                var res = result as VrniNapotnicoOdgovor;
                if (res == null || string.IsNullOrEmpty(res.Dokument.ToString()))
                {
                    throw new SplosnaIzjema("Dokument ne obstaja.", napotnicaId);
                }
                // CreateReader parses the returned XML. The parsed Napotnica is the main payload,
                // and the raw text is kept in Dokument.
                var reader = Documents.DocumentFactoryNapotnice.CreateReader(res.Dokument.ToString());
                odgovor.Napotnica = reader.GetNapotnica();
                odgovor.Podpis = null;
                odgovor.Dokument = res.Dokument.ToString();
                // Fresh NullableDateTime objects are created instead of reusing the intermediate
                // ones; a null source stays null.
                odgovor.DatumOd = res.DatumOd != null ? new NullableDateTime { Vrednost = res.DatumOd.Vrednost } : null;
                odgovor.DatumDo = res.DatumDo != null ? new NullableDateTime { Vrednost = res.DatumDo.Vrednost } : null;
                odgovor.VZS = res.VZS;
                odgovor.StatusNapotnice = res.StatusNapotnice;
                // Reconciles the two status sources. When exactly one of the parsed document's
                // Status and the service's StatusNapotnice is Neznan, it takes the other's value.
                // Example: service value Neznan and document value known, so both end with the
                // document value. When both are known and differ, each keeps its own value.
                if (odgovor.Napotnica.Status == S26StatusNapotnice.Neznan && odgovor.StatusNapotnice != S26StatusNapotnice.Neznan)
                {
                    odgovor.Napotnica.Status = odgovor.StatusNapotnice;
                }
                if (odgovor.StatusNapotnice == S26StatusNapotnice.Neznan && odgovor.Napotnica.Status != S26StatusNapotnice.Neznan)
                {
                    odgovor.StatusNapotnice = odgovor.Napotnica.Status;
                }
            },
            () => // security precondition
            {
                // Holding either IZDAJANJE_ZDRAVILA or ODDAJA_RECEPTA is sufficient for this read.
                SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString(), VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Lists referral summaries filtered by patient, doctor, date range and statuses. A date
        /// bound is sent only when its Izbran flag is true and otherwise as null, regardless of its
        /// DateTime. Statuses are sent as each member's integer value in text, so a member with
        /// value 3 becomes "3". A null array sends no status filter.
        /// </summary>
        public VrniSeznamNapotnicOdgovor VrniSeznamNapotnic(string pacientZZZSId, string zdravnikId, DateTime datumOd, bool datumOdIzbran, DateTime datumDo, bool datumDoIzbran, S26StatusNapotnice[] statusi)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { pacientZZZSId, zdravnikId, datumOd, datumOdIzbran, datumDo, datumDoIzbran, statusi });
            return Execution.ExecuteAndHandleErrors<VrniSeznamNapotnicOdgovor>(() => 
            {
                var request = new GetReferralListRequest()
                {
                    DatetimeFrom = datumOdIzbran ? new Nullable<DateTime>(datumOd) : null,
                    DatetimeTo = datumDoIzbran ? new Nullable<DateTime>(datumDo) : null,
                    PatientInsuranceIdentifier = pacientZZZSId,
                    RequestorDocIdentifier = zdravnikId,
                    Statuses = statusi != null ? statusi.Select(status => ((int)status).ToString()).ToArray() : null
                };
                return cosServiceAdapter.GetReferralList(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<GetReferralListRequest>(request));
            },
            (result, odgovor) =>
            {
                if (result != null)
                {
                    var listReferralResp = SerializationHelper.Deserialize<GetReferralListResponse>(result.ToString());

                    if (!listReferralResp.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(listReferralResp.FailureReason, null, listReferralResp.ErrorCode);
                    }
                    // Enum.Parse accepts a member name or a numeric string and throws otherwise,
                    // so a single bad ReferralStatusCode or urgency text fails the whole list.
                    // Absent appointment and control dates become DateTime.MinValue with the
                    // matching Dolocen flag false. Validity dates are set only when the Specified
                    // flag and a value are both present. Nujnost is parsed from the XmlEnum
                    // attribute text of UrgencyTypeCode.
                    odgovor.Napotnice = listReferralResp.Referrals.Select(summary =>
                        new PovzetekNapotnice()
                        {
                            DatumNastanka = summary.ReferralCreationDatetime,
                            Id = summary.ReferralUniqueIdentifier,
                            PacientId = summary.PatientUniqueIdentifier,
                            PacientZZZSId = summary.PatientInsuranceIdentifier,
                            ZdravnikId = summary.RequestorDocIdentifier,
                            ZdravnikIme = summary.RequestorDocName,
                            ZdravnikPriimek = summary.RequestorDocSurname,
                            Status = (S26StatusNapotnice)Enum.Parse(typeof(S26StatusNapotnice), summary.ReferralStatusCode),
                            IdTermina = summary.AppointmentUniqueIdentifier,
                            DatumTermina = summary.AppointmentDatetime != null ? summary.AppointmentDatetime.Value : DateTime.MinValue,
                            DatumTerminaDolocen = summary.AppointmentDatetime != null,
                            SifraRazlogaNapotitve = summary.MedicalDiagnosis,
                            SifraStoritve = summary.MedicalProcedure,
                            UstanovaID = summary.LastAdmissionFacility,
                            DatumNaslKontrolnegaPregleda = summary.EarliestControlDate != null ? summary.EarliestControlDate.Value : DateTime.MinValue,
                            DatumNaslKontrolnegaPregledaDolocen = summary.EarliestControlDate != null,
                            DatumVeljavnostiOd = !summary.DateValidFromSpecified || summary.DateValidFrom == null ? null : new NullableDateTime { Vrednost = (DateTime)summary.DateValidFrom },
                            DatumVeljavnostiDo = !summary.DateValidToSpecified || summary.DateValidTo == null ? null : new NullableDateTime { Vrednost = (DateTime)summary.DateValidTo },
                            Nujnost = (S22StopnjaNujnosti)Enum.Parse(typeof(S22StopnjaNujnosti), summary.UrgencyTypeCode.GetXmlEnumAttribute())
                        }
                    ).ToArray();
                }
            },
            () => // security precondition
            {
                // Same pair of permissions as VrniNapotnico; either one is enough.
                SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString(), VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Fetches one appointment. The reply is deserialized once to check IsSuccessful, then
        /// parsed again from the same text by RequestCreator into Termin.
        /// </summary>
        public VrniRezerviranTerminOdgovor VrniRezerviranTermin(string idTermina)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { idTermina });
            return Execution.ExecuteAndHandleErrors<VrniRezerviranTerminOdgovor>(() =>
            {
                var request = new GetAppointmentRequest
                {
                    AppointmentUniqueIdentifier = idTermina
                };
                return cosServiceAdapter.GetAppointment(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<GetAppointmentRequest>(request));
            },
            (result, odgovor) =>
            {
                if (result != null)
                {
                    var getApptResp = SerializationHelper.Deserialize<GetAppointmentResponse>(result.ToString());

                    if (!getApptResp.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(getApptResp.FailureReason, null, getApptResp.ErrorCode);
                    }
                    odgovor.Termin = RequestCreator.ParseGetAppointmentResponse(result.ToString());
                }
            },
            () => // security precondition
            {
                // Requires ISKANJE_RECEPTA, after any session renewal.
                SecurityPrecondition(VSPraviceEnum.ISKANJE_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Lists a patient's reserved appointments for a procedure, with vrniSprejeteTermine sent
        /// as FetchAdmittedAppointments. The reply is checked first, then parsed again by
        /// RequestCreator into Termini.
        /// </summary>
        public VrniRezerviraneTerminePacientaOdgovor VrniRezerviraneTerminePacienta(string pacientZZZSId, string sifraStoritve, bool vrniSprejeteTermine)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { pacientZZZSId, sifraStoritve, vrniSprejeteTermine });
            return Execution.ExecuteAndHandleErrors<VrniRezerviraneTerminePacientaOdgovor>(() =>
            {
                var request = new GetAppointmentsForPatientRequest
                {
                    PatientInsuranceIdentifier = pacientZZZSId,
                    MedicalProcedureCode = sifraStoritve,
                    FetchAdmittedAppointments = vrniSprejeteTermine
                };
                return cosServiceAdapter.GetAppointmentsForPatient(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<GetAppointmentsForPatientRequest>(request));
            },
            (result, odgovor) =>
            {
                if (result != null)
                {
                    var getApptResp = SerializationHelper.Deserialize<GetAppointmentsForPatientResponse>(result.ToString());

                    if (!getApptResp.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(getApptResp.FailureReason, null, getApptResp.ErrorCode);
                    }
                    odgovor.Termini = RequestCreator.ParseGetAppointmentsForPatientResponse(result.ToString());
                }
            },
            () => // security precondition
            {
                SecurityPrecondition(VSPraviceEnum.ISKANJE_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Sets the flag on the adapter's security header, which every later call on this shared
        /// instance sees. VrniDokument overwrites it again on each fetch.
        /// </summary>
        public void SetReturnSignature(bool vrniPodpis)
        {
            cosServiceAdapter.SecurityTokenHeader.ReturnSignature = vrniPodpis;
        }

        /// <summary>
        /// Fetches a referral's XML directly, outside ExecuteAndHandleErrors and without
        /// SecurityPrecondition, so errors reach the caller as exceptions. It sends the same
        /// request as VrniDokument but leaves ReturnSignature unchanged. A failed reply throws
        /// ENarocanjeIzjema with only FailureReason; success returns the XML from the out
        /// parameter.
        /// </summary>
        public string queryDocumentById(string queryRequest)
        {
            // fetch document's content
            var referralRequest = new GetReferralRequest()
            {
                ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                ReferralUniqueIdentifier = queryRequest,
                HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
            };

            string referralXML;
            var getReferralResult = cosServiceAdapter.GetReferral(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<GetReferralRequest>(referralRequest), out referralXML);
            Log.Debug("GetReferral returned: " + getReferralResult);

            var getReferralResponse = SerializationHelper.Deserialize<GetReferralResponse>(getReferralResult);

            if (!getReferralResponse.IsSuccessful)
                throw new ENarocanjeIzjema(getReferralResponse.FailureReason);

            return referralXML;
        }

        /// <summary>
        /// Cancels a referral. Here a null reply counts as an error, unlike in the appointment
        /// calls. Requires RAZVELJAVITEV_RECEPTA.
        /// </summary>
        public OddajaDokumentaOdgovor cancelReferralOperation(CancelReferralRequest cancelReferralRequest)
        {
            return Execution.ExecuteAndHandleErrors<OddajaDokumentaOdgovor>(() =>
            {
                return cosServiceAdapter.CancelReferral(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<CancelReferralRequest>(cancelReferralRequest));
            },
            (result, odgovor) =>
            {
                if (result == null)
                {
                    throw new SplosnaIzjema("Neznan rezultat pri razveljavitvi dokumenta.");
                }

                // try to deserialize response
                var cancelReferralResult = SerializationHelper.Deserialize<CancelReferralResponse>(result.ToString());

                if (!cancelReferralResult.IsSuccessful)
                {
                    throw new ENarocanjeIzjema(cancelReferralResult.FailureReason, null, cancelReferralResult.ErrorCode);
                }
            },
            () => // security precondition
            {
                SecurityPrecondition(VSPraviceEnum.RAZVELJAVITEV_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// The adapter returns the reply text and delivers the updated referral XML through an out
        /// parameter. A lambda returns a single object, so both reach the handler together in a
        /// cancelReferralWithSignOperationHelper. documentXML appears only in the debug log on
        /// failure.
        /// </summary>
        public RazveljaviDokumentV2Odgovor cancelReferralWithSignOperation(CancelReferralRequest cancelReferralRequest, string documentXML, string referralXML)
        {
            return Execution.ExecuteAndHandleErrors<RazveljaviDokumentV2Odgovor>(() =>
            {
                string newReferralXML = referralXML;
                var requestResult = cosServiceAdapter.CancelReferralWithSign(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<CancelReferralRequest>(cancelReferralRequest), out newReferralXML);

                return new cancelReferralWithSignOperationHelper()
                {
                    referralResult = requestResult,
                    referralXML = newReferralXML
                };
            },
            (result, odgovor) =>
            {
                if ((result == null) || (!(result is cancelReferralWithSignOperationHelper)))
                {
                    throw new SplosnaIzjema("Neznan rezultat pri razveljavitvi dokumenta.");
                }

                cancelReferralWithSignOperationHelper tempResult = result as cancelReferralWithSignOperationHelper;

                // try to deserialize response
                var cancelReferralResult = SerializationHelper.Deserialize<CancelReferralResponse>(tempResult.referralResult.ToString());

                if (!cancelReferralResult.IsSuccessful)
                {
                    Log.Debug("Error while cancelling document: " + documentXML);
                    throw new ENarocanjeIzjema("Napaka pri oddaji razveljavitve napotnice: " + cancelReferralResult.FailureReason, null, cancelReferralResult.ErrorCode);
                }

                // The raw reply and the XML from the out parameter are both returned to the
                // caller.
                odgovor.result = tempResult.referralResult;
                odgovor.referralXML = tempResult.referralXML;
            },
            () => // security precondition
            {
                SecurityPrecondition(VSPraviceEnum.RAZVELJAVITEV_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Sends documentXML together with the serialized update request. On success only the raw
        /// reply text is returned, in result. Requires ODDAJA_RECEPTA.
        /// </summary>
        public PopraviDokumentOdgovor updateReferralOperation(UpdateReferralRequest updateReferralRequest, string documentXML)
        {
            return Execution.ExecuteAndHandleErrors<PopraviDokumentOdgovor>(() =>
            {
                string newReferralXML;
                return cosServiceAdapter.UpdateReferral(DocumentFactoryNapotnice.CreatorVersion, documentXML, SerializationHelper.Serialize<UpdateReferralRequest>(updateReferralRequest), out newReferralXML);
            },
            (result, odgovor) =>
            {
                if (result == null)
                {
                    throw new SplosnaIzjema("Neznan rezultat pri popravljanju dokumenta.");
                }
                // try to deserialize response
                var updateReferralResult = SerializationHelper.Deserialize<UpdateReferralResponse>(result.ToString());

                if (!updateReferralResult.IsSuccessful)
                {
                    Log.Debug("Error while updating document: " + documentXML);
                    throw new ENarocanjeIzjema("Napaka pri oddaji popravka napotnice: " + updateReferralResult.FailureReason, null, updateReferralResult.ErrorCode);
                }

                odgovor.result = result.ToString();
            },
            () => // security precondition
            {
                SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Built like cancelReferralWithSignOperation. The reply text and the XML from the out
        /// parameter travel together in an updateReferralWithSignOperationHelper, and both are
        /// returned on success.
        /// </summary>
        public PopraviDokumentV2Odgovor updateReferralWithSignOperation(UpdateReferralRequest updateReferralRequest, string documentXML, string referralXML)
        {
            return Execution.ExecuteAndHandleErrors<PopraviDokumentV2Odgovor>(() =>
            {
                string newReferralXML = referralXML;
                var requestResult = cosServiceAdapter.UpdateReferralWithSign(DocumentFactoryNapotnice.CreatorVersion, documentXML, SerializationHelper.Serialize<UpdateReferralRequest>(updateReferralRequest), out newReferralXML);

                return new updateReferralWithSignOperationHelper()
                {
                    referralResult = requestResult,
                    referralXML = newReferralXML,
                };
            },
            (result, odgovor) =>
            {
                if ((result == null) || (!(result is updateReferralWithSignOperationHelper)))
                {
                    throw new SplosnaIzjema("Neznan rezultat pri popravljanju dokumenta.");
                }

                updateReferralWithSignOperationHelper tempResult = result as updateReferralWithSignOperationHelper;

                // try to deserialize response
                var updateReferralResult = SerializationHelper.Deserialize<UpdateReferralResponse>(tempResult.referralResult.ToString());

                if (!updateReferralResult.IsSuccessful)
                {
                    Log.Debug("Error while updating document: " + documentXML);
                    throw new ENarocanjeIzjema("Napaka pri oddaji popravka napotnice: " + updateReferralResult.FailureReason, null, updateReferralResult.ErrorCode);
                }

                odgovor.result = tempResult.referralResult;
                odgovor.referralXML = tempResult.referralXML;
            },
            () => // security precondition
            {
                SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Submits a new referral document with its request. The reply and the XML from the out
        /// parameter travel together in a createReferralOperationHelper.
        /// </summary>
        public UstvariDokumentOdgovor createReferralOperation(CreateReferralRequest createReferralRequest, string documentXML, string referralXML)
        {
            return Execution.ExecuteAndHandleErrors<UstvariDokumentOdgovor>(() =>
            {
                string newReferralXML = referralXML;
                var requestResult = cosServiceAdapter.CreateReferral(DocumentFactoryNapotnice.CreatorVersion, documentXML, SerializationHelper.Serialize<CreateReferralRequest>(createReferralRequest), out newReferralXML);

                return new createReferralOperationHelper()
                {
                    referralResult = requestResult,
                    referralXML = newReferralXML
                };
            },
            (result, odgovor) =>
            {
                if ((result == null) || (!(result is createReferralOperationHelper)))
                {
                    throw new SplosnaIzjema("Neznan rezultat pri kreiranju dokumenta.");
                }

                createReferralOperationHelper tempResult = result as createReferralOperationHelper;

                // try to deserialize response
                var createReferralResult = SerializationHelper.Deserialize<CreateReferralResponse>(tempResult.referralResult.ToString());

                // A reply is also treated as failed when it reports success but has
                // ReferralStatusId Unsaved with its Specified flag set. Either case throws the
                // same exception with FailureReason and ErrorCode after logging documentXML at
                // debug level.
                if (!createReferralResult.IsSuccessful || ((createReferralResult.ReferralStatusIdSpecified && createReferralResult.ReferralStatusId == ReferralStatusType.Unsaved)))
                {
                    Log.Debug("Error while creating document: " + documentXML);
                    throw new ENarocanjeIzjema("Napaka pri oddaji napotnice: " + createReferralResult.FailureReason, null, createReferralResult.ErrorCode);
                }

                odgovor.result = tempResult.referralResult;
                odgovor.referralXML = tempResult.referralXML;
            },
            () => // security precondition
            {
                SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Sends podpis as UTF-8 bytes alongside the serialized SignDocumentRequest. A null podpis
        /// makes GetBytes throw ArgumentNullException inside the lambda. On success the raw reply
        /// text is returned.
        /// </summary>
        public PodpisiDokumentOdgovor signReferralOperation(SignDocumentRequest signReferralRequest, string podpis)
        {
            return Execution.ExecuteAndHandleErrors<PodpisiDokumentOdgovor>(() =>
            {
                return cosServiceAdapter.SignDocument(DocumentFactoryNapotnice.CreatorVersion, Encoding.UTF8.GetBytes(podpis), SerializationHelper.Serialize<SignDocumentRequest>(signReferralRequest));
            },
            (result, odgovor) =>
            {
                if (result == null)
                {
                    throw new SplosnaIzjema("Neznan rezultat pri podpisovanju dokumenta.");
                }

                // try to deserialize response
                var signReferralResult = SerializationHelper.Deserialize<SignDocumentResponse>(result.ToString());

                if (!signReferralResult.IsSuccessful)
                {
                    Log.Debug("Error while signing document!");
                    throw new ENarocanjeIzjema("Napaka pri oddaji podpisa napotnice: " + signReferralResult.FailureReason, null, signReferralResult.ErrorCode);
                }

                odgovor.result = result.ToString();
            },
            () => // security precondition
            {
                SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
            });
        }

        /// <summary>
        /// Fetches a referral as PDF for the session institution and a patient. There is no
        /// SecurityPrecondition, and the version comes from RequestCreator.Version.
        /// </summary>
        public VrniNapotnicoPdfOdgovor VrniNapotnicoPdf(string napotnicaId, string pacientZZZSId)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<VrniNapotnicoPdfOdgovor>(() =>
            {
                var request = new GetReferralPdfRequest
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex,
                    ReferralUniqueIdentifier = napotnicaId,
                    PatientInsuranceIdentifier = pacientZZZSId
                };
                return cosServiceAdapter.GetReferralPdf(RequestCreator.Version, SerializationHelper.Serialize<GetReferralPdfRequest>(request));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var getReferralPdfResponse = SerializationHelper.Deserialize<GetReferralPdfResponse>(result.ToString());
                    if (!getReferralPdfResponse.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(getReferralPdfResponse.FailureReason, null, getReferralPdfResponse.ErrorCode);
                    }
                    odg.NapotnicaPdf = getReferralPdfResponse.Referral;
                    odg.NapotnicaId = getReferralPdfResponse.ReferralUniqueIdentifier;
                }
            });
        }

        /// <summary>
        /// Changes a referral's validity. veljavnost is sent unchanged as ReferralValidityDuration,
        /// and the reply is checked only for success.
        /// </summary>
        public Odgovor PopraviVeljavnostNapotnice(string napotnicaId, string pacientZZZSId, int veljavnost)
        {
            Log.Info("Entering method...");
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                var request = new UpdateReferralValidityRequest
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex,
                    ReferralUniqueIdentifier = napotnicaId,
                    PatientInsuranceIdentifier = pacientZZZSId,
                    ReferralValidityDuration = veljavnost
                };
                return cosServiceAdapter.UpdateReferralValidity(RequestCreator.Version, SerializationHelper.Serialize<UpdateReferralValidityRequest>(request));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var uvdResp = SerializationHelper.Deserialize<UpdateReferralValidityResponse>(result.ToString());

                    if (!uvdResp.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(uvdResp.FailureReason, null, uvdResp.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// Submits a cross-border slot. The three checks run before ExecuteAndHandleErrors, so a
        /// null argument, a Status of NiDoloceno or an empty procedure list is thrown to the caller
        /// as ENarocanjeIzjema.
        /// </summary>
        public Odgovor OddajCezmejniTermin(CezmejniTermin cezmejniTermin)
        {
            Log.Info("Entering method...");
            if (cezmejniTermin == null)
            {
                throw new ENarocanjeIzjema("Podatki o čezmejnem terminu morajo biti podani.");
            }
            if (cezmejniTermin.Status == S40CezmejniTerminStatus.NiDoloceno)
            {
                throw new ENarocanjeIzjema("Status ćezmejnega termina mora biti določen.");
            }
            // Count() enumerates the whole sequence; one code is enough to pass.
            if (cezmejniTermin.SifreStoritev == null || cezmejniTermin.SifreStoritev.Count() < 1)
            {
                throw new ENarocanjeIzjema("Šifre storitev čezmejnega termina morajo biti podane.");
            }

            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
            {
                // StateFor is parsed from the country's XML value with StateType.IT as the
                // fallback. StateForSpecified is false for S41CezmejniTerminDrzava.NiDoloceno, so
                // then the serializer omits StateFor and the fallback never goes out. SlotStatus
                // is mapped through the status's XML value, and this request is sent without a
                // version argument.
                var request = new SubmitCrossborderSlotRequest()
                {
                    ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                    HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex,
                    AppointmentUniqueIdentifier = cezmejniTermin.IdTermina,
                    AppointmentDate = cezmejniTermin.Datum,
                    MedicalProcedures = cezmejniTermin.SifreStoritev != null ? cezmejniTermin.SifreStoritev.Select(sifraStoritve => sifraStoritve).ToArray() : null,
                    StateFor = cezmejniTermin.Drzava.GetXmlValue().EnumTryParseByStringValue<StateType>(StateType.IT),
                    StateForSpecified = cezmejniTermin.Drzava != S41CezmejniTerminDrzava.NiDoloceno,
                    AppointmentResourceName = cezmejniTermin.DelovisceNaziv,
                    AppointmentResourceDescription = cezmejniTermin.DelovisceOpis,
                    SlotStatus = cezmejniTermin.Status.GetXmlValue().GetXmlEnumAttributeValue<SlotStatusType>(),
                    AdditionalNotes = cezmejniTermin.Opombe,
                    LocationDescription = cezmejniTermin.LokacijaOpis
                };
                return cosServiceAdapter.SubmitCrossborderSlot(SerializationHelper.Serialize<SubmitCrossborderSlotRequest>(request));
            },
            (result, odg) =>
            {
                if (result != null)
                {
                    var response = SerializationHelper.Deserialize<SubmitCrossborderSlotResponse>(result.ToString());

                    if (!response.IsSuccessful)
                    {
                        throw new ENarocanjeIzjema(response.FailureReason, null, response.ErrorCode);
                    }
                }
            });
        }

        /// <summary>
        /// This accessor and the following ones forward to varnostnaShema. When it is null they
        /// return a neutral value for their type: null, an empty string, false or
        /// DateTime.MinValue.
        /// </summary>
        public Institucija VrniInstitucijo()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.VrniInstitucijo();
            }
            else
            {
                return null;
            }
        }

        public string VrniIdBPI()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.VrniIdBPI();
            }
            else
            {
                return String.Empty;
            }
        }

        public string VrniId()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.VrniId();
            }
            else
            {
                return String.Empty;
            }
        }

        public string VrniNaziv()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.VrniNaziv();
            }
            else
            {
                return String.Empty;
            }
        }

        public bool IsFarmacevt()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.IsFarmacevt();
            }
            else
            {
                return false;
            }
        }

        public bool IsSestraAdministrator()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.IsSestraAdministrator();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when there is no session object.
        /// </summary>
        public List<string> VrniVloge()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.GetUserRoles();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the client certificate in base64 as held by varnostnaShema, or null.
        /// </summary>
        public string GetClientCertificatePublicKey()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.B64EncodedClientCert;
            }
            return null;
        }

        /// <summary>
        /// DateTime.MinValue precedes every real date, so the fallback reads as an already expired
        /// token.
        /// </summary>
        public DateTime GetTokenExpirationDate()
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.TokenExpirationDate;
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        public bool HasInstitutionAuthorization(string idBPI)
        {
            if (this.varnostnaShema != null)
            {
                return this.varnostnaShema.HasInstitutionAuthorization(idBPI);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Forwards without the null check that the accessors above make.
        /// </summary>
        public bool IsAuthorized(string permission)
        {
            return varnostnaShema.IsAuthorized(permission);
        }

        /// <summary>
        /// Calls the adapter's PingTest with 1 and an empty string and returns the text as is,
        /// without any error wrapper.
        /// </summary>
        public string ping()
        {
            return cosServiceAdapter.PingTest(1, String.Empty);
        }

        /// <summary>
        /// Reports the executing assembly's file version as the Opis of one OK Sporocilo. Neither
        /// the adapter nor the session is used.
        /// </summary>
        public Odgovor pingIKServer()
        {
            Log.Info(new object[] { "IKServer ping" });
            return Execution.ExecuteAndHandleErrors<Odgovor>(() =>
                {
                    return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                },
                (returnObj, odg) =>
                {
                    odg.SeznamSporocil = new[] { new Sporocilo() { Status = S11StatusOperacije.OK, Opis = (string)returnObj } };
                });
        }
        #endregion // Appointments

        #region Private methods

        /// <summary>
        /// Fetches one referral for the current institution and returns it in a
        /// VrniNapotnicoOdgovor that serves only as an intermediate carrier. It first sets
        /// ReturnSignature on the shared adapter, then sends GetReferral, checks IsSuccessful and
        /// takes the XML from the out parameter. Validity dates are copied only when the Specified
        /// flag and HasValue both hold, and ReferralStatusCode is converted with Neznan as the
        /// fallback. Only S01TipDokumenta.Napotnica is supported; any exception is logged by
        /// message and rethrown.
        /// </summary>
        private VrniNapotnicoOdgovor VrniDokument(S01TipDokumenta tipDokumenta, string docId, bool vrniPodpis)
        {
            try
            {
                Log.Info(new object[] { docId });
                // The flag remains set after this call, so later adapter calls on the shared
                // instance keep sending this value until it is changed.
                cosServiceAdapter.SecurityTokenHeader.ReturnSignature = vrniPodpis;
                if (tipDokumenta == S01TipDokumenta.Napotnica)
                {
                    // fetch document's content
                    var referralRequest = new GetReferralRequest()
                    {
                        ApiKey = IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = varnostnaShema.VrniInstitucijo().IdBPI,
                        ReferralUniqueIdentifier = docId,
                        HealthcareProviderSpecificIndex = IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };

                    string referralXML;
                    var getReferralResult = cosServiceAdapter.GetReferral(DocumentFactoryNapotnice.CreatorVersion, SerializationHelper.Serialize<GetReferralRequest>(referralRequest), out referralXML);
                    Log.Debug("GetReferral returned: " + getReferralResult);

                    var getReferralResponse = SerializationHelper.Deserialize<GetReferralResponse>(getReferralResult);

                    if (!getReferralResponse.IsSuccessful)
                        throw new ENarocanjeIzjema(getReferralResponse.FailureReason);

                    // Podpis is always null here. Dokument is the XML from the out parameter, not
                    // the reply text checked above.
                    return new VrniNapotnicoOdgovor { Podpis = null, Dokument = referralXML,
                                                      DatumOd = (getReferralResponse.DateValidFromSpecified && getReferralResponse.DateValidFrom.HasValue) ? new NullableDateTime { Vrednost = getReferralResponse.DateValidFrom.Value } : null,
                                                      DatumDo = (getReferralResponse.DateValidToSpecified && getReferralResponse.DateValidTo.HasValue) ? new NullableDateTime { Vrednost = getReferralResponse.DateValidTo.Value } : null,
                                                      VZS = getReferralResponse.LatestMedicalProcedure,
                                                      StatusNapotnice = getReferralResponse.ReferralStatusCode.EnumTryParseByIntegerStringValue<S26StatusNapotnice>(S26StatusNapotnice.Neznan)
                    };
                }
                else
                {
                    throw new Exception("Neznan tip dokumenta.");
                }
            }
            catch (Exception x)
            {
                Log.Error(x.Message);
                throw;
            }
        }

        /// <summary>
        /// Guard used by the operations that pass it. If the SAML token is no longer valid, it
        /// reads the certificate, its source and the institution from the current session, logs
        /// out, and logs in again through this class's Login. A non-OK status from either step
        /// becomes a SplosnaIzjema with the original message and code. Afterwards it tests
        /// requiredGrants in order against varnostnaShema and throws when none is granted.
        /// </summary>
        private void SecurityPrecondition(params string[] requiredGrants)
        {
            // fix v3.1.5 za operacije, ki se izvajajo dolgo in je lahko seja potekla
            if (!varnostnaShema.IsSamlTokenValid())
            {
                Log.Info("Varnostna seja je pretekla. Izvajam ponovno prijavo.");
                // These values are captured before Logout, so the new login reuses the expired
                // session's certificate, source and institution. GetClientCertificate must return
                // a certificate here. RawData gives the full certificate in base64, matching what
                // Login builds on its certificate-source path.
                var b64ClientCert = Convert.ToBase64String(varnostnaShema.GetClientCertificate().RawData);
                var virCert = varnostnaShema.VirCertifikata;
                var institution = varnostnaShema.VrniInstitucijo();
                var logoutRes = Logout();
                if (logoutRes.Status != S11StatusOperacije.OK)
                {
                    throw new SplosnaIzjema("Napaka ob odjavi pred ponovno prijavo (pretekla varnostna seja): " + logoutRes.GetSporocilo(), logoutRes.GetSporociloCode());
                }
                // Login runs HandleUserMessages again, so a message pending now can make the
                // renewal fail; that failure is reported here through loginRes.
                var loginRes = Login(b64ClientCert, virCert, institution);
                if (loginRes.Status != S11StatusOperacije.OK)
                {
                    throw new SplosnaIzjema("Napaka ob ponovni prijavi (pretekla varnostna seja): " + loginRes.GetSporocilo(), loginRes.GetSporociloCode());
                }
            }
            // preveri ustreznost pravic
            var hasPermissions = false;
            if (requiredGrants != null && requiredGrants.Length > 0)
            {
                foreach (var permission in requiredGrants)
                {
                    // Example: with IZDAJANJE_ZDRAVILA and ODDAJA_RECEPTA required, a user who
                    // holds only IZDAJANJE_ZDRAVILA passes on the first check and the second is
                    // never asked. A user holding neither right leaves hasPermissions false.
                    hasPermissions = varnostnaShema.IsAuthorized(permission);
                    if (hasPermissions) { break; } // dovolj je da ima vsaj eno izmed pravic
                }
            }
            else
            {
                // ni posebnih pravic - dovoli dostop
                hasPermissions = true;
            }

            if (!hasPermissions)
            {
                throw new SplosnaIzjema("Nimate pravic za izvajanje želene operacije.");
            }
        }
        #endregion // Private methods
    }
}
