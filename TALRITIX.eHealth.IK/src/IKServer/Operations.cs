/*
 * Exposes one service object through which a client logs in to the security scheme held in
 * varnostnaShema, produces detached XML signatures over prescription and dispense documents, and
 * forwards prescribe, dispense, query and conversation calls to their service adapters. Login
 * authenticates, requires every pending user message to be handled, and on success hands the
 * client certificate and cookie container to each adapter, so the adapters get connection data
 * only from a successful Login. Each signing method registers the submitted document under a
 * "uuid:" URI in the static UuidRequestCreator store, signs it, verifies the signature and empties
 * the store again. The conversation methods pass a check delegate to
 * Execution.ExecuteAndHandleErrors that calls SecurityPrecondition. SecurityPrecondition logs out
 * and back in when the SAML token is no longer valid, then tests the required permissions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using TALRITIX.eHealth.IK.conversationService;
using TALRITIX.eHealth.IK.DigSig;
using TALRITIX.eHealth.IK.DigSig.PinCaching;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Konfiguracija.ServiceClient;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Transform;
using TALRITIX.eHealth.IK.VarnostnaShema;
using TALRITIX.eHealth.IK.Validation;
using TALRITIX.eHealth.IK.DigSig.CryptoApi;
using System.ServiceModel;
using TALRITIX.eHealth.IK.QueryService;
using System.Net;

namespace TALRITIX.eHealth.IK.IKServer
{
    /// <summary>
    /// With InstanceContextMode.Single one Operations object serves every call, so the security
    /// scheme, the adapters and the session they hold are shared by all callers, as is the static
    /// store filled by the signing methods.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class Operations : IOperations
    {
        private static readonly ILog Log;

        public const string DefaultPort = "12151";

        /// <summary>
        /// Holds the session from Login: client certificate, certificate source, institution,
        /// cookie container, token and roles. Every identity getter, permission check and
        /// conversation request reads from it.
        /// </summary>
        private readonly IVarnostnaShema varnostnaShema;
        /// <summary>
        /// The four adapters receive connection data only in Login, through InitConnection. Login
        /// skips any adapter passed in as null.
        /// </summary>
        private readonly IPrescribeService prescribeServiceAdapter;
        private readonly IDispenseService dispenseServiceAdapter;
        private readonly IQueryService queryServiceAdapter;
        private readonly IConversationService conversationServiceAdapter;

        /// <summary>
        /// Runs once per process, before the first instance is used. The logger and the uuid prefix
        /// are therefore set up before any signing call.
        /// </summary>
        static Operations()
        {
            // MethodInfo.GetCurrentMethod() here is the static constructor, so DeclaringType is
            // Operations and the logger is named after this class.
            Log = Logger.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
            // After this registration WebRequest.Create hands any URI that starts with "uuid" to
            // UuidRequestCreator. The signing methods depend on this for their first Reference,
            // whose URI is "uuid:" plus the document id.
            WebRequest.RegisterPrefix("uuid", new UuidRequestCreator());
        }

        /// <summary>
        /// Wires the concrete adapters and a security scheme created for Application.ERecepti, the
        /// same application value that Login passes to Authenticate and to the user-message calls.
        /// </summary>
        public Operations()
            : this(new VarnostnaShema.VarnostnaShema(Application.ERecepti), new PrescribeServiceAdapter(), new DispenseServiceAdapter(),new QueryServiceAdapter(), new ConversationServiceAdapter())
        {

        }

        /// <summary>
        /// Takes any implementations, so the same login and signing flow can run against
        /// substitutes. No argument is checked here. The getters below fall back to neutral values
        /// when varnostnaShema is null.
        /// </summary>
        public Operations(IVarnostnaShema varnostnaShema, IPrescribeService prescribeServiceAdapter, IDispenseService dispenseServiceAdapter,
            IQueryService queryServiceAdapter, IConversationService conversationServiceAdapter)
        {
            this.varnostnaShema = varnostnaShema;
            this.prescribeServiceAdapter = prescribeServiceAdapter;
            this.dispenseServiceAdapter = dispenseServiceAdapter;
            this.queryServiceAdapter = queryServiceAdapter;
            this.conversationServiceAdapter = conversationServiceAdapter;
        }

        /// <summary>
        /// Passes the configuration text to the static IKConfig. GetVSAddress and Login read
        /// IKConfig.Konfiguracija later, so the values applied here govern the role-application
        /// host and whether a card certificate is registered.
        /// </summary>
        public void Configure(string configuration)
		{
            IKConfig.Configure(configuration);
		}

        /// <summary>
        /// Logs in with either the supplied Base64 certificate or, when PinCachingUtils says the
        /// source is a card, the card's certificate. All pending user messages are handled next and
        /// must all succeed. Authentication follows, and on success each adapter is given the
        /// client certificate and cookie container. Errors are turned into the Odgovor by
        /// ExecuteAndHandleErrors. An InstitutionNotAuthorized failure becomes a VlogaIzjema that
        /// carries a role-application URL.
        /// </summary>
        public Odgovor Login(string b64EncodedCertPublicKey, S35VirCertifikata virCertifikata, Institucija institucija)
        {
            // This first call to GetCertificateFromPK only chooses the log text. The same test is
            // repeated inside the delegate to decide where the certificate comes from.
            if (PinCachingUtils.GetCertificateFromPK(virCertifikata))
            {
                Log.Info(String.Format("Izvajam prijavo na VS z uporabo {0} certifikata na PK.", virCertifikata));
            }
            else
            {
                Log.Info("Izvajam prijavo na VS z uporabo podanega certifikata: " + b64EncodedCertPublicKey);
            }

            

            return Execution.ExecuteAndHandleErrors<Odgovor>(
                                    () =>
                                    { 
                                        // pkCertificate stays null when the source is not a card
                                        // or when the card yields no certificate.
                                        // b64EncodedCertPublicKey then keeps the caller's value.
                                        X509Certificate2 pkCertificate = null;
                                        if (PinCachingUtils.GetCertificateFromPK(virCertifikata))
                                        {
                                            // Reads the certificate for the requested source from
                                            // the smart-card provider. A null return leaves the
                                            // caller's Base64 string in use.
                                            pkCertificate = BaseSmartCardCryptoProvider.GetCertificate(virCertifikata);
                                            //get b64encodedPK for authentication
                                            if (pkCertificate != null)
                                            {
                                                // Overwrites the captured parameter with the card
                                                // certificate's raw bytes in Base64.
                                                // HandleUserMessages and Authenticate below then
                                                // identify the user by the card certificate rather
                                                // than by the value the caller passed.
                                                b64EncodedCertPublicKey = Convert.ToBase64String(pkCertificate.RawData);
                                                //install public key certificate
                                                if(IKConfig.Konfiguracija.RegistrirajPKPotrdiloSpecified && IKConfig.Konfiguracija.RegistrirajPKPotrdilo == true)
                                                {
                                                    // Installing is optional: a failure is logged and
                                                    // login goes on with the certificate already read
                                                    // from the card.
                                                    try
                                                    {
                                                        DigSigHelper.InstallCertificate(pkCertificate);
                                                    }
                                                    catch(Exception e)
                                                    {
                                                        Log.Error("Error installing PK certificate to user store: " + e.Message);
                                                    }
                                                }

                                            }
                                        }

                                        bool authenticationPassed = false;
                                        //log in to VS using b64EncodedCertPublicKey, get user messages for signing, sign and submit, if all messages were processed then
                                        //return true, otherwise return false

                                        if(!HandleUserMessages(b64EncodedCertPublicKey, pkCertificate))
                                        {
                                            throw new SplosnaIzjema("Pred nadaljevanjem je potrebno potrditi vsa sporočila.", "UserMessagesNotHandled");
                                        }

                                        try
                                        {
                                            // Authenticate receives both the Base64 string and the
                                            // card certificate (null if none), together with the
                                            // source and institution. A false result falls through
                                            // to the check in the second delegate.
                                            authenticationPassed = varnostnaShema.Authenticate(b64EncodedCertPublicKey, pkCertificate, virCertifikata, institucija, Application.ERecepti);
                                            if (authenticationPassed)
                                            {
                                                // The certificate handed to the adapters is the one
                                                // the security scheme reports after authentication.
                                                // Each non-null adapter gets it together with the
                                                // scheme's cookie container.
                                                X509Certificate2 certificate = varnostnaShema.GetClientCertificate();

                                                if (prescribeServiceAdapter != null)
                                                    prescribeServiceAdapter.InitConnection(certificate, varnostnaShema.GetCookieContainer());
                                                if (queryServiceAdapter != null)
                                                    queryServiceAdapter.InitConnection(certificate, varnostnaShema.GetCookieContainer());
                                                if (dispenseServiceAdapter != null)
                                                    dispenseServiceAdapter.InitConnection(certificate, varnostnaShema.GetCookieContainer());
                                                if (conversationServiceAdapter != null)
                                                    conversationServiceAdapter.InitConnection(certificate, varnostnaShema.GetCookieContainer());
                                            }

                                            // The bool result goes to the second delegate, which
                                            // turns false into an exception, so a failed
                                            // authentication never ends with status OK.
                                            return authenticationPassed;
                                        }
                                        catch(SplosnaIzjema ex)
                                        {
                                            // Only this one error code gets special handling.
                                            // Every other SplosnaIzjema, and any other exception
                                            // type, propagates unchanged through the rethrow
                                            // below.
                                            if (ex.Code == "InstitutionNotAuthorized")
                                            {
                                                // Builds the role-application link for the user's
                                                // own BPI and the requested institution's BPI, with
                                                // no email, phone or EMSO. The doctor flag is the
                                                // opposite of IsFarmacevt.
                                                VrniUrlZaOddajoVlogeOdgovor urlResponse = VrniUrlZaOddajoVloge(varnostnaShema.VrniIdBPI(), institucija.IdBPI, null, null, null, !varnostnaShema.IsFarmacevt());
                                                // VrniUrlZaOddajoVloge sets Status OK on every path
                                                // shown, so a matching error code always becomes a
                                                // VlogaIzjema.
                                                if (urlResponse.Status == S11StatusOperacije.OK)
                                                {
                                                    // The exception carries the code "AddNewRole" and
                                                    // the URL, so the caller can send the user to apply
                                                    // for the missing role before logging in again.
                                                    throw new VlogaIzjema(
                                                        String.Format("Za organizacijo BPI = '{0}' niste pooblaščeni. Če ste medtem že oddali vlogo na Varnostni shemi, počakajte na njeno odobritev in nato ponovite prijavo v sistem eRecept.", institucija.IdBPI), 
                                                        "AddNewRole", 
                                                        urlResponse.Url);
                                                }                                
                                            }

                                            //re-throw
                                            throw;
                                        }
                                        
                                    },
                                    (result, odg) => {
                                        // result is the bool returned by the first delegate. The
                                        // cast fails if that delegate ever returns another type.
                                        if (!(bool)(result))
                                        {
                                            throw new Exception("Avtentikacija na varnostno shemo ni uspela.");
                                        }                                        
                                    },
                                    () =>
                                    {
                                        // Rejects a missing institution or one with an empty IdBPI
                                        // with SplosnaIzjema. The institution BPI is needed both
                                        // for authentication and for the role-application link.
                                        if (institucija == null || String.IsNullOrEmpty(institucija.IdBPI))
                                        {
                                            throw new SplosnaIzjema("Organizacija, za katero se prijavljate, ni podana.");
                                        }   
                                    }
                                 );
                                            
        }

        /// <summary>
        /// Returns true when the scheme reports no message list or when every message ends up
        /// Processed, and false otherwise. Example: for three messages where processing the second
        /// throws, that message is logged and reset, the other two proceed, and All yields false.
        /// The finally block closes the user-message connections on every exit, including when
        /// GetUserMessages itself throws, in which case the exception propagates to Login.
        /// </summary>
        private bool HandleUserMessages(string b64EncodedCertPublicKey, X509Certificate2 pkCertificate)
        {
            try
            {
                List<VSMessage> userMessages = varnostnaShema.GetUserMessages(b64EncodedCertPublicKey, Application.ERecepti);
                if (userMessages != null)
                {
                    foreach(VSMessage msg in userMessages)
                    {
                        try
                        {
                            // Each message handles itself with the same certificate data used for
                            // login. A card certificate may be null here when the caller supplied
                            // the Base64 string directly.
                            msg.Process(b64EncodedCertPublicKey, pkCertificate, Application.ERecepti);
                            // Only messages that were processed and need a signature are
                            // submitted. A processed message that needs no signature counts as
                            // handled without being sent back.
                            if(msg.Processed && msg.RequireSignature)
                            {
                                varnostnaShema.SubmitSignedMessage(b64EncodedCertPublicKey, msg);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing message is logged and reset instead of ending the loop, so
                            // the remaining messages are still handled.
                            Log.Error("Error processing user message " + msg.Id.ToString() + ": " + e.Message);
                            // Resetting covers the case where Process set Processed but
                            // SubmitSignedMessage then threw, so the message still counts as
                            // unhandled.
                            msg.SetNonProcessed();
                        }
                    }

                    // An empty list also yields true, because All over no elements is true.
                    return userMessages.All(message => message.Processed);
                }
            }
            finally
            {
                varnostnaShema.CloseUserMessagesConnections(b64EncodedCertPublicKey);
            }

            // Reached only when GetUserMessages returned null, which counts as nothing to confirm.
            return true;
        }

        /// <summary>
        /// Not wrapped in ExecuteAndHandleErrors: an exception from varnostnaShema.Logout
        /// propagates to the caller. Otherwise the result is always OK.
        /// </summary>
        public Odgovor Logout()
        {
            Log.Info("Odjavljam se iz VS.");

            varnostnaShema.Logout();
            
            return new Odgovor()
            {
                Status = S11StatusOperacije.OK
            };
        }

        /// <summary>
        /// Builds the security scheme's role-application URL. The flag chooses predefinedUserType,
        /// and each non-empty optional value is appended in a fixed order: BPI, organization BPI,
        /// email, phone, EMSO. Example: zdravnik true, BPI "123", institution "456", the rest null
        /// gives the query predefinedUserType=ZDRAVNIK&amp;preBPI=123&amp;preOrgBPI=456. Values are
        /// appended exactly as passed.
        /// </summary>
        public VrniUrlZaOddajoVlogeOdgovor VrniUrlZaOddajoVloge(string zdravstveniDelavecBPI, string institucijaBPI, string email, 
            string tel, string emso, bool zdravnik)
        {

            // The host comes from the configured security-scheme URL, so the link points at the
            // same environment the client logs in to.
            string vsAddress = GetVSAddress();
            string url = "https://" + vsAddress + "/VS.web/prosnjaDodelPrav?predefinedUserType=" + (zdravnik ? "ZDRAVNIK" : "FARMACEVT");
            if (!String.IsNullOrEmpty(zdravstveniDelavecBPI))
            {
                url += "&preBPI=" + zdravstveniDelavecBPI;
            }

            if (!String.IsNullOrEmpty(institucijaBPI))
            {
                url += "&preOrgBPI=" + institucijaBPI;
            }

            if (!String.IsNullOrEmpty(email))
            {
                url += "&preEmail=" + email;
            }

            if (!String.IsNullOrEmpty(tel))
            {
                url += "&preTel=" + tel;
            }

            if (!String.IsNullOrEmpty(emso))
            {
                url += "&preEMSO=" + emso;
            }

            return new VrniUrlZaOddajoVlogeOdgovor()
            {
                Status = S11StatusOperacije.OK,
                Url = url
            };
        }

        /// <summary>
        /// Matches the configured security-scheme URL against two known hosts, ignoring case
        /// through ToLower, and returns the matching host name. A null URL, or one containing
        /// neither host, falls back to the first host, which the comment below calls production.
        /// </summary>
        private static string GetVSAddress()
        {
            string vsUrl = IKConfig.Konfiguracija.UrlVarnostnaShema;
            if(vsUrl != null)
            {
                if (vsUrl.ToLower().Contains("storitve.ezdrav.si"))
                    return "storitve.ezdrav.si";
                if (vsUrl.ToLower().Contains("storitve-test.ezdrav.si"))
                    return "storitve-test.ezdrav.si";
            }

            //default value to prod VS
            return "storitve.ezdrav.si";
        }

        /// <summary>
        /// The following getters read the logged-in session from the security scheme. With no
        /// scheme they return a neutral value (null, empty string, false or DateTime.MinValue)
        /// instead of throwing.
        /// </summary>
        public TALRITIX.eHealth.IK.Model.EHealthBase.Institucija VrniInstitucijo()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.VrniInstitucijo();
            }

            return null;
        }

        /// <summary>
        /// Returns the logged-in person's BPI. Login uses it for the role-application link and the
        /// conversation methods use it as the sender or as the identity to validate against.
        /// </summary>
        public string VrniIdBPI()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.VrniIdBPI();
            }

            return String.Empty;
        }

        public string VrniId()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.VrniId();
            }

            return String.Empty;
        }

        public string VrniNaziv()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.VrniNaziv();
            }

            return String.Empty;
        }

        /// <summary>
        /// Login uses the opposite of this flag to choose the user type on the role-application
        /// link.
        /// </summary>
        public bool IsFarmacevt()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.IsFarmacevt();
            }

            return false;
        }

        public bool IsSestraAdministrator()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.IsSestraAdministrator();
            }

            return false;
        }

        /// <summary>
        /// Returns whatever role list the security scheme reports, or null when there is no scheme,
        /// so callers must handle null as well as an empty list.
        /// </summary>
        public List<String> VrniVloge()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.GetUserRoles();
            }

            return null;
        }

        public string GetClientCertificatePublicKey()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.B64EncodedClientCert;
            }

            return null;
        }

        /// <summary>
        /// DateTime.MinValue marks the absence of a session. Any comparison against the current
        /// time then treats the token as long expired.
        /// </summary>
        public DateTime GetTokenExpirationDate()
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.TokenExpirationDate;
            }

            return DateTime.MinValue;
        }

        public bool HasInstitutionAuthorization(string idBPI)
        {
            if (varnostnaShema != null)
            {
                return varnostnaShema.HasInstitutionAuthorization(idBPI);
            }

            return false;
        }

        /// <summary>
        /// Passes the permission name straight to the security scheme. SecurityPrecondition reaches
        /// this through the proxy from OperationsFactory.
        /// </summary>
        public bool IsAuthorized(string permission)
        {
            return this.varnostnaShema.IsAuthorized(permission);
        }

        /// <summary>
        /// Returns a detached XML signature over the submitted prescription document plus the
        /// document text itself. The document is registered in the uuid store, signed through two
        /// external references (the document and a transformation URL), and the signature is
        /// verified before the store is emptied. The second delegate copies the signature's
        /// OuterXml into Podpis and the untouched input string into Dokument.
        /// </summary>
        public PodpisOdgovor PodpisPaketaReceptov(string paketReceptov)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<PodpisOdgovor>(
                () =>
                {
                    // The session's client certificate both signs and goes into KeyInfo, so
                    // without a prior Login there is no key to sign with.
                    X509Certificate2 cert = this.varnostnaShema.GetClientCertificate();

                    //check if document will be signed with a card on reader - PIN protected card
                    //in which case the Microsoft's CSP needs to ask for a PIN for signing

                    S35VirCertifikata virCert = this.varnostnaShema.VirCertifikata;
                    // Becomes true only when a cached PIN was found and applied to the private
                    // key. Its inverse is passed to TryComputeSignature below.
                    bool signAsPinProtected = false;
                    // The SecureString is disposed when the using block ends, after
                    // SetPrivateKeyPin has received it. No PIN stays in this method afterwards.
                    using (SecureString pin = PinCachingUtils.GetCachedCertificatePin(virCert, cert))
                    {
                        if (pin != null)
                        {
                            PinCachingUtils.SetPrivateKeyPin(cert, pin);
                            signAsPinProtected = true;
                        }
                    }

                    // The cast requires a CAPI RSA key. A certificate without a private key yields
                    // null and the SplosnaIzjema below, which names the certificate subject.
                    RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;

                    if (rsa == null)
                        throw new SplosnaIzjema("Za digitalno potrdilo " + cert.SubjectName.Name + " nimate privatnega ključa.");

                    //format document
                    string paketReceptov_formattedXml = paketReceptov;

                    //body of document which will actually be signed
                    XmlDocument doc_XmlDoc = new XmlDocument();
                    // With a null resolver, loading does not fetch external DTDs or entities
                    // referenced by the submitted XML. The parsed document is used only to read
                    // the id, because the digest is taken from the stream registered below.
                    doc_XmlDoc.XmlResolver = null;
                    doc_XmlDoc.LoadXml(paketReceptov_formattedXml);

                    //get local document id - unique id of document which is stored
                    XmlNamespaceManager nsmgr_doc = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc.AddNamespace("hl7", "urn:hl7-org:v3");

                    // Reads the extension attribute of the id element whose root attribute has
                    // this fixed value, directly under the HL7 v3 ClinicalDocument root. The two
                    // dispense-signing methods look for a different root value.
                    XmlNode doc_localId = doc_XmlDoc.SelectSingleNode("hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.19']/@extension", nsmgr_doc);

                    // Example: an extension of "abc" gives "uuid:abc". That string is both the key
                    // in the uuid store and the URI of the first signature reference, so the two
                    // must stay identical.
                    string doc_uuid_extension = "uuid:" + doc_localId.InnerText;

                    // Emptying the static store first leaves only this document registered. It
                    // also removes anything left behind by an earlier call that threw before its
                    // own ClearAll.
                    UuidRequestCreator.ClearAll();
                    UuidRequestCreator.AddToStream(doc_uuid_extension, paketReceptov_formattedXml.GetStream());

                    //Add support for returning a detached XmlDSig signature
                    //We need to do it this way, because of
                    //static constructors in classes in the System.Security.Cryptography.Xml
                    //namespace
                    Type type1 = typeof(Reference).Assembly.GetType("System.Security.Cryptography.Xml.Utils");
                    // If either the type or the field is not found, nothing is changed and signing
                    // continues on the library's default behaviour.
                    if (null != type1)
                    {
                        FieldInfo fieldInfo1 = type1.GetField("s_allowDetachedSignature",
                            BindingFlags.NonPublic | BindingFlags.Static);

                        if (null != fieldInfo1)
                        {
                            fieldInfo1.SetValue(null, true);
                        }
                    }

                    // No XmlDocument is passed, so the signature is not embedded anywhere. Both
                    // references below point outside it, which is what makes it detached.
                    System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml()
                                                            { SigningKey = rsa };

                    // The empty-fragment-free "uuid:" URI is resolved through the registered
                    // prefix. The digest therefore covers the content UuidRequestCreator returns
                    // for it, the stream built from the submitted string, rather than the parsed
                    // XmlDocument.
                    Reference reference = new Reference();
                    reference.Uri = doc_uuid_extension;

                    signedXml.AddReference(reference);

                    //add transform reference
                    Reference transformReference = new Reference();

                    // Example: TransformationUrl "X" and TransformationVersion "3" give
                    // "X?tip=p&version=3". The other signing methods differ only in the tip value
                    // (pp, rp, i, pi). This reference is digested from whatever the URL returns
                    // when the signature is computed.
                    transformReference.Uri = TransformConfiguration.TransformationUrl + "?tip=p&version=" + TransformConfiguration.TransformationVersion;

                    signedXml.AddReference(transformReference);

                    //add KeyInfo
                    System.Security.Cryptography.Xml.KeyInfo keyInfo = new System.Security.Cryptography.Xml.KeyInfo();

                    // KeyInfoX509Data built from a certificate embeds that certificate, so a
                    // verifier can read the signer's certificate straight from the signature.
                    keyInfo.AddClause(new KeyInfoX509Data(cert));

                    signedXml.KeyInfo = keyInfo;

                    // The argument is true when no cached PIN was applied and false when the key
                    // already carries one.
                    signedXml.TryComputeSignature(!signAsPinProtected);

                    // GetXml returns the standalone Signature element. Its OuterXml is what
                    // reaches the caller as Podpis.
                    XmlElement xmlDigitalSignature = signedXml.GetXml();

                    //verify signature, so we don't cause the PinCache to purge the pin which was just set and caused SetPin
                    //update time

                    //first resolve external references
                    XmlNamespaceManager nsmgr_doc_dsig = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc_dsig.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");

                    // Verification reuses the same certificate and needs the document stream still
                    // registered, because the uuid reference is resolved again. For that reason
                    // the store is emptied only after this check.
                    if (!SignatureVerification.VerifyXmlSignature(xmlDigitalSignature, cert, nsmgr_doc_dsig, null))
                    {
                        UuidRequestCreator.ClearAll();
                        throw new Exception("Signature verification failed.");
                    }

                    UuidRequestCreator.ClearAll();
                    // Key is the signature element and Value the input string unchanged. The
                    // second delegate reads them in that order.
                    return new KeyValuePair<XmlElement, string>(xmlDigitalSignature, paketReceptov_formattedXml);
                },
                
                (result, odg) => { if (result != null) { odg.Podpis = ((KeyValuePair<XmlElement, string>)result).Key.OuterXml; odg.Dokument = ((KeyValuePair<XmlElement,string>)result).Value; } }
           );
        }

        /// <summary>
        /// Runs a prepare call and never lets its exception escape: a failure is logged and
        /// returned as warnings on the CDAWrapper created before the call. A SOAP fault whose
        /// detail yields warnings returns those warnings as they are. Any other SOAP fault becomes
        /// one E-type warning built from the COS code and message, and other exceptions become one
        /// warning with code "Napaka". A null returned by the operation itself is passed back as
        /// null.
        /// </summary>
        internal CDAWrapper ExecuteCDAWrapperOperation(Func<string, CDAWrapper> operation, string argument)
        {
            //napaka pri knjiznico ustvari zapis v logu, napaka na servisu obveza preverjanja log-a na klicoce strani

            CDAWrapper result = new CDAWrapper();

            try
            {
                // If operation throws, the assignment never happens, so inside the catch blocks
                // result is still the empty wrapper created above.
                result = operation(argument);
            }
            catch (SoapException se)
            {
                if (result != null)
                {
                    // Warnings parsed from the SOAP fault detail replace the wrapper's warnings
                    // unchanged. The single generic warning below is built only when none are
                    // found.
                    List<WarningType> wts = Execution.ExtractSoapFault(se.Detail);
                    if (wts != null && wts.Count > 0)
                    {
                        result.warning = wts.ToArray();
                    }
                    else
                    {
                        // The COS code is converted to an IK code. When the conversion gives a
                        // code, the message adds the detail text in parentheses when it is
                        // non-empty, or else the COS message after a dash. When it gives none, the
                        // faultcode is that empty value and the message adds the detail text
                        // labelled as a SOAP exception whenever Detail exists.
                        string returnCode = Execution.ConvertCOSExceptionCodeToIKCode(Execution.GetCOSExceptionCode(se));
                        string strMessage = string.Empty;
                        if (!string.IsNullOrEmpty(returnCode))
                        {
                            strMessage = ("Notranja napaka strežnika" + ((se.Detail != null && !string.IsNullOrEmpty(se.Detail.InnerText)) ? " (" + se.Detail.InnerText + ")" : " - " + Execution.GetCOSExceptionMessage(se)) + " Preverite dnevnik napak.");
                        }
                        else
                        {
                            strMessage = ("Notranja napaka strežnika" + ((se.Detail != null) ? " (SOAP exception: " + se.Detail.InnerText + ")" : string.Empty) + ". Preverite dnevnik napak.");
                        }
                        List<WarningType> warnings = new List<WarningType>();
                        WarningType warningType = new WarningType();
                        warningType.faultcode = returnCode;
                        warningType.faultstring = strMessage;
                        warningType.faulttype = WarningTypeFaulttype.E;
                        warnings.Add(warningType);
                        result.warning = warnings.ToArray();
                    }
                }
                // Logging runs after the warnings are built, for both SOAP branches.
                se.LogExceptionDetails(Log);
            }
            catch (Exception e)
            {
                if (result != null)
                {
                    List<WarningType> warnings = new List<WarningType>();
                    WarningType warningType = new WarningType();
                    // Non-SOAP failures all share the code "Napaka" and carry only the exception
                    // message.
                    warningType.faultcode = "Napaka";
                    warningType.faultstring = e.Message; ;
                    warningType.faulttype = WarningTypeFaulttype.E;
                    warnings.Add(warningType);

                    result.warning = warnings.ToArray();
                }

                e.LogExceptionDetails(Log);
            }

            return result;

        }

        /// <summary>
        /// Only the prepare calls go through the warning wrapper. The signed submit, cancel and
        /// reject calls below are plain pass-throughs whose exceptions reach the caller.
        /// </summary>
        public CDAWrapper preparePrescriptionOperation(string preparePrescriptionRequest)
        {
            return ExecuteCDAWrapperOperation(prescribeServiceAdapter.preparePrescriptionOperation, preparePrescriptionRequest);
        }

        /// <summary>
        /// Forwards the document and its detached signature to the prescribe adapter. The signature
        /// would typically come from PodpisPaketaReceptov.
        /// </summary>
        public string prescribeWithSignatureOperation(DocWithSignatureParamsType prescribeWithSignatureRequest)
        {
            return prescribeServiceAdapter.prescribeWithSignatureOperation(prescribeWithSignatureRequest);
        }

        /// <summary>
        /// Same signing steps as PodpisPaketaReceptov, with the same id root. Only the
        /// transformation reference differs, using tip=pp.
        /// </summary>
        public PodpisOdgovor PodpisRazveljavitvePaketaReceptov(string paketReceptov)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<PodpisOdgovor>(
                () =>
                {
                    X509Certificate2 cert = this.varnostnaShema.GetClientCertificate();

                    //check if document will be signed with a card on reader - PIN protected card
                    //in which case the Microsoft's CSP needs to ask for a PIN for signing

                    S35VirCertifikata virCert = this.varnostnaShema.VirCertifikata;
                    bool signAsPinProtected = false;
                    // A cached PIN is applied to the key before the cast below, so the key that
                    // signs already carries the PIN.
                    using (SecureString pin = PinCachingUtils.GetCachedCertificatePin(virCert, cert))
                    {
                        if (pin != null)
                        {
                            PinCachingUtils.SetPrivateKeyPin(cert, pin);
                            signAsPinProtected = true;
                        }
                    }

                    RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;

                    if (rsa == null)
                        throw new SplosnaIzjema("Za digitalno potrdilo " + cert.SubjectName.Name + " nimate privatnega ključa.");

                    //format document
                    string paketReceptov_formattedXml = paketReceptov;

                    //body of document which will actually be signed
                    XmlDocument doc_XmlDoc = new XmlDocument();
                    doc_XmlDoc.XmlResolver = null;
                    doc_XmlDoc.LoadXml(paketReceptov_formattedXml);

                    //get local document id - unique id of document which is stored
                    XmlNamespaceManager nsmgr_doc = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc.AddNamespace("hl7", "urn:hl7-org:v3");

                    XmlNode doc_localId = doc_XmlDoc.SelectSingleNode("hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.19']/@extension", nsmgr_doc);

                    string doc_uuid_extension = "uuid:" + doc_localId.InnerText;

                    // Store is emptied and refilled with this document only. The URI registered
                    // here must equal reference.Uri below.
                    UuidRequestCreator.ClearAll();
                    UuidRequestCreator.AddToStream(doc_uuid_extension, paketReceptov_formattedXml.GetStream());

                    //Add support for returning a detached XmlDSig signature
                    //We need to do it this way, because of
                    //static constructors in classes in the System.Security.Cryptography.Xml
                    //namespace
                    Type type1 = typeof(Reference).Assembly.GetType("System.Security.Cryptography.Xml.Utils");
                    if (null != type1)
                    {
                        FieldInfo fieldInfo1 = type1.GetField("s_allowDetachedSignature",
                            BindingFlags.NonPublic | BindingFlags.Static);

                        if (null != fieldInfo1)
                        {
                            fieldInfo1.SetValue(null, true);
                        }
                    }

                    System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml()
                    { SigningKey = rsa };

                    Reference reference = new Reference();
                    reference.Uri = doc_uuid_extension;

                    signedXml.AddReference(reference);

                    //add transform reference
                    Reference transformReference = new Reference();

                    // tip=pp selects a transformation URL that differs from the one used when
                    // signing a new prescription package.
                    transformReference.Uri = TransformConfiguration.TransformationUrl + "?tip=pp&version=" + TransformConfiguration.TransformationVersion;

                    signedXml.AddReference(transformReference);

                    //add KeyInfo
                    System.Security.Cryptography.Xml.KeyInfo keyInfo = new System.Security.Cryptography.Xml.KeyInfo();

                    keyInfo.AddClause(new KeyInfoX509Data(cert));

                    signedXml.KeyInfo = keyInfo;

                    signedXml.TryComputeSignature(!signAsPinProtected);

                    XmlElement xmlDigitalSignature = signedXml.GetXml();

                    //verify signature, so we don't cause the PinCache to purge the pin which was just set and caused SetPin
                    //update time

                    //first resolve external references
                    XmlNamespaceManager nsmgr_doc_dsig = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc_dsig.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");

                    // Verified before ClearAll, because verification resolves the uuid reference
                    // again.
                    if (!SignatureVerification.VerifyXmlSignature(xmlDigitalSignature, cert, nsmgr_doc_dsig, null))
                    {
                        UuidRequestCreator.ClearAll();
                        throw new Exception("Signature verification failed.");
                    }

                    UuidRequestCreator.ClearAll();
                    return new KeyValuePair<XmlElement, string>(xmlDigitalSignature, paketReceptov_formattedXml);
                },

                (result, odg) => { if (result != null) { odg.Podpis = ((KeyValuePair<XmlElement, string>)result).Key.OuterXml; odg.Dokument = ((KeyValuePair<XmlElement, string>)result).Value; } }
           );
        }

        /// <summary>
        /// Same signing steps as PodpisPaketaReceptov, with the same id root, but the
        /// transformation reference uses tip=rp.
        /// </summary>
        public PodpisOdgovor PodpisZavrnitvePaketaReceptov(string paketReceptov)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<PodpisOdgovor>(
                () =>
                {
                    X509Certificate2 cert = this.varnostnaShema.GetClientCertificate();

                    //check if document will be signed with a card on reader - PIN protected card
                    //in which case the Microsoft's CSP needs to ask for a PIN for signing

                    S35VirCertifikata virCert = this.varnostnaShema.VirCertifikata;
                    bool signAsPinProtected = false;
                    using (SecureString pin = PinCachingUtils.GetCachedCertificatePin(virCert, cert))
                    {
                        if (pin != null)
                        {
                            PinCachingUtils.SetPrivateKeyPin(cert, pin);
                            signAsPinProtected = true;
                        }
                    }

                    RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;

                    if (rsa == null)
                        throw new SplosnaIzjema("Za digitalno potrdilo " + cert.SubjectName.Name + " nimate privatnega ključa.");

                    //format document
                    string paketReceptov_formattedXml = paketReceptov;

                    //body of document which will actually be signed
                    XmlDocument doc_XmlDoc = new XmlDocument();
                    doc_XmlDoc.XmlResolver = null;
                    doc_XmlDoc.LoadXml(paketReceptov_formattedXml);

                    //get local document id - unique id of document which is stored
                    XmlNamespaceManager nsmgr_doc = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc.AddNamespace("hl7", "urn:hl7-org:v3");

                    XmlNode doc_localId = doc_XmlDoc.SelectSingleNode("hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.19']/@extension", nsmgr_doc);

                    string doc_uuid_extension = "uuid:" + doc_localId.InnerText;

                    UuidRequestCreator.ClearAll();
                    UuidRequestCreator.AddToStream(doc_uuid_extension, paketReceptov_formattedXml.GetStream());

                    //Add support for returning a detached XmlDSig signature
                    //We need to do it this way, because of
                    //static constructors in classes in the System.Security.Cryptography.Xml
                    //namespace
                    Type type1 = typeof(Reference).Assembly.GetType("System.Security.Cryptography.Xml.Utils");
                    if (null != type1)
                    {
                        FieldInfo fieldInfo1 = type1.GetField("s_allowDetachedSignature",
                            BindingFlags.NonPublic | BindingFlags.Static);

                        if (null != fieldInfo1)
                        {
                            fieldInfo1.SetValue(null, true);
                        }
                    }

                    System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml()
                    { SigningKey = rsa };

                    Reference reference = new Reference();
                    reference.Uri = doc_uuid_extension;

                    signedXml.AddReference(reference);

                    //add transform reference
                    Reference transformReference = new Reference();

                    // tip=rp is the only difference from the other two prescription-signing
                    // methods.
                    transformReference.Uri = TransformConfiguration.TransformationUrl + "?tip=rp&version=" + TransformConfiguration.TransformationVersion;

                    signedXml.AddReference(transformReference);

                    //add KeyInfo
                    System.Security.Cryptography.Xml.KeyInfo keyInfo = new System.Security.Cryptography.Xml.KeyInfo();

                    keyInfo.AddClause(new KeyInfoX509Data(cert));

                    signedXml.KeyInfo = keyInfo;

                    signedXml.TryComputeSignature(!signAsPinProtected);

                    XmlElement xmlDigitalSignature = signedXml.GetXml();

                    //verify signature, so we don't cause the PinCache to purge the pin which was just set and caused SetPin
                    //update time

                    //first resolve external references
                    XmlNamespaceManager nsmgr_doc_dsig = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc_dsig.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");

                    if (!SignatureVerification.VerifyXmlSignature(xmlDigitalSignature, cert, nsmgr_doc_dsig, null))
                    {
                        UuidRequestCreator.ClearAll();
                        throw new Exception("Signature verification failed.");
                    }

                    UuidRequestCreator.ClearAll();
                    return new KeyValuePair<XmlElement, string>(xmlDigitalSignature, paketReceptov_formattedXml);
                },

                (result, odg) => { if (result != null) { odg.Podpis = ((KeyValuePair<XmlElement, string>)result).Key.OuterXml; odg.Dokument = ((KeyValuePair<XmlElement, string>)result).Value; } }
           );
        }

        /// <summary>
        /// Forwards a signed cancellation to the prescribe adapter. Exceptions are not turned into
        /// warnings here.
        /// </summary>
        public string cancelPrescriptionOperation(DocWithSignatureParamsType cancelPrescriptionWithSignatureRequest)
        {
            return prescribeServiceAdapter.cancelPrescriptionOperation(cancelPrescriptionWithSignatureRequest);
        }

        /// <summary>
        /// Forwards a signed rejection to the prescribe adapter. Exceptions propagate as in the
        /// cancel call.
        /// </summary>
        public string rejectPrescriptionOperation(DocWithSignatureParamsType rejectPrescriptionWithSignatureRequest)
        {
            return prescribeServiceAdapter.rejectPrescriptionOperation(rejectPrescriptionWithSignatureRequest);
        }

        /// <summary>
        /// Signs a dispense document with the same flow as the prescription methods. The document
        /// id is read from an id element with a different root value, and the transformation
        /// reference uses tip=i.
        /// </summary>
        public PodpisOdgovor PodpisIzdajeZdravila(string izdajaZdravila)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<PodpisOdgovor>(
                () =>
                {
                    X509Certificate2 cert = this.varnostnaShema.GetClientCertificate();

                    //check if document will be signed with a card on reader - PIN protected card
                    //in which case the Microsoft's CSP needs to ask for a PIN for signing

                    S35VirCertifikata virCert = this.varnostnaShema.VirCertifikata;
                    bool signAsPinProtected = false;
                    using (SecureString pin = PinCachingUtils.GetCachedCertificatePin(virCert, cert))
                    {
                        if (pin != null)
                        {
                            PinCachingUtils.SetPrivateKeyPin(cert, pin);
                            signAsPinProtected = true;
                        }
                    }

                    RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;

                    if (rsa == null)
                        throw new SplosnaIzjema("Za digitalno potrdilo " + cert.SubjectName.Name + " nimate privatnega ključa.");

                    //format document
                    string izdajaZdravila_formattedXml = izdajaZdravila;

                    //body of document which will actually be signed
                    XmlDocument doc_XmlDoc = new XmlDocument();
                    doc_XmlDoc.XmlResolver = null;
                    doc_XmlDoc.LoadXml(izdajaZdravila_formattedXml);

                    //get local document id - unique id of document which is stored
                    XmlNamespaceManager nsmgr_doc = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc.AddNamespace("hl7", "urn:hl7-org:v3");

                    // This root value differs from the one in the prescription methods and is
                    // shared with PodpisRazveljavitveIzdajeZdravila. A document carrying only the
                    // other root finds no id here.
                    XmlNode doc_localId = doc_XmlDoc.SelectSingleNode("hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.22']/@extension", nsmgr_doc);

                    string doc_uuid_extension = "uuid:" + doc_localId.InnerText;

                    UuidRequestCreator.ClearAll();
                    UuidRequestCreator.AddToStream(doc_uuid_extension, izdajaZdravila_formattedXml.GetStream());

                    //Add support for returning a detached XmlDSig signature
                    //We need to do it this way, because of
                    //static constructors in classes in the System.Security.Cryptography.Xml
                    //namespace
                    Type type1 = typeof(Reference).Assembly.GetType("System.Security.Cryptography.Xml.Utils");
                    if (null != type1)
                    {
                        FieldInfo fieldInfo1 = type1.GetField("s_allowDetachedSignature",
                            BindingFlags.NonPublic | BindingFlags.Static);

                        if (null != fieldInfo1)
                        {
                            fieldInfo1.SetValue(null, true);
                        }
                    }

                    System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml()
                    { SigningKey = rsa };

                    Reference reference = new Reference();
                    reference.Uri = doc_uuid_extension;

                    signedXml.AddReference(reference);

                    //add transform reference
                    Reference transformReference = new Reference();

                    // tip=i is bound into the dispense signature through this reference.
                    transformReference.Uri = TransformConfiguration.TransformationUrl + "?tip=i&version=" + TransformConfiguration.TransformationVersion;

                    signedXml.AddReference(transformReference);

                    //add KeyInfo
                    System.Security.Cryptography.Xml.KeyInfo keyInfo = new System.Security.Cryptography.Xml.KeyInfo();

                    keyInfo.AddClause(new KeyInfoX509Data(cert));

                    signedXml.KeyInfo = keyInfo;

                    signedXml.TryComputeSignature(!signAsPinProtected);

                    XmlElement xmlDigitalSignature = signedXml.GetXml();

                    //verify signature, so we don't cause the PinCache to purge the pin which was just set and caused SetPin
                    //update time

                    //first resolve external references
                    XmlNamespaceManager nsmgr_doc_dsig = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc_dsig.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");

                    if (!SignatureVerification.VerifyXmlSignature(xmlDigitalSignature, cert, nsmgr_doc_dsig, null))
                    {
                        UuidRequestCreator.ClearAll();
                        throw new Exception("Signature verification failed.");
                    }

                    UuidRequestCreator.ClearAll();
                    return new KeyValuePair<XmlElement, string>(xmlDigitalSignature, izdajaZdravila_formattedXml);
                },

                (result, odg) => { if (result != null) { odg.Podpis = ((KeyValuePair<XmlElement, string>)result).Key.OuterXml; odg.Dokument = ((KeyValuePair<XmlElement, string>)result).Value; } }
           );
        }

        /// <summary>
        /// Wrapped like preparePrescriptionOperation, so dispense preparation errors also come back
        /// as warnings on the CDAWrapper.
        /// </summary>
        public CDAWrapper prepareDispenseOperation(string prepareDispenseRequest)
        {
            return ExecuteCDAWrapperOperation(dispenseServiceAdapter.prepareDispenseOperation, prepareDispenseRequest);
        }

        /// <summary>
        /// Forwards a signed dispense to the dispense adapter. Failures propagate to the caller.
        /// </summary>
        public string dispenseWithSignatureOperation(DocWithSignatureParamsType dispenseWithSignatureRequest)
        {
            return dispenseServiceAdapter.dispenseWithSignatureOperation(dispenseWithSignatureRequest);
        }

        /// <summary>
        /// Signs a dispense cancellation with the dispense id root and tip=pi, otherwise identical
        /// to PodpisIzdajeZdravila.
        /// </summary>
        public PodpisOdgovor PodpisRazveljavitveIzdajeZdravila(string izdajaZdravila)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<PodpisOdgovor>(
                () =>
                {
                    X509Certificate2 cert = this.varnostnaShema.GetClientCertificate();

                    //check if document will be signed with a card on reader - PIN protected card
                    //in which case the Microsoft's CSP needs to ask for a PIN for signing

                    S35VirCertifikata virCert = this.varnostnaShema.VirCertifikata;
                    bool signAsPinProtected = false;
                    using (SecureString pin = PinCachingUtils.GetCachedCertificatePin(virCert, cert))
                    {
                        if (pin != null)
                        {
                            PinCachingUtils.SetPrivateKeyPin(cert, pin);
                            signAsPinProtected = true;
                        }
                    }

                    RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;

                    if (rsa == null)
                        throw new SplosnaIzjema("Za digitalno potrdilo " + cert.SubjectName.Name + " nimate privatnega ključa.");

                    //format document
                    string izdajaZdravila_formattedXml = izdajaZdravila;

                    //body of document which will actually be signed
                    XmlDocument doc_XmlDoc = new XmlDocument();
                    doc_XmlDoc.XmlResolver = null;
                    doc_XmlDoc.LoadXml(izdajaZdravila_formattedXml);

                    //get local document id - unique id of document which is stored
                    XmlNamespaceManager nsmgr_doc = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc.AddNamespace("hl7", "urn:hl7-org:v3");

                    XmlNode doc_localId = doc_XmlDoc.SelectSingleNode("hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.22']/@extension", nsmgr_doc);

                    string doc_uuid_extension = "uuid:" + doc_localId.InnerText;

                    UuidRequestCreator.ClearAll();
                    UuidRequestCreator.AddToStream(doc_uuid_extension, izdajaZdravila_formattedXml.GetStream());

                    //Add support for returning a detached XmlDSig signature
                    //We need to do it this way, because of
                    //static constructors in classes in the System.Security.Cryptography.Xml
                    //namespace
                    Type type1 = typeof(Reference).Assembly.GetType("System.Security.Cryptography.Xml.Utils");
                    if (null != type1)
                    {
                        FieldInfo fieldInfo1 = type1.GetField("s_allowDetachedSignature",
                            BindingFlags.NonPublic | BindingFlags.Static);

                        if (null != fieldInfo1)
                        {
                            fieldInfo1.SetValue(null, true);
                        }
                    }

                    System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml()
                    { SigningKey = rsa };

                    Reference reference = new Reference();
                    reference.Uri = doc_uuid_extension;

                    signedXml.AddReference(reference);

                    //add transform reference
                    Reference transformReference = new Reference();

                    // tip=pi is the only difference from PodpisIzdajeZdravila.
                    transformReference.Uri = TransformConfiguration.TransformationUrl + "?tip=pi&version=" + TransformConfiguration.TransformationVersion;

                    signedXml.AddReference(transformReference);

                    //add KeyInfo
                    System.Security.Cryptography.Xml.KeyInfo keyInfo = new System.Security.Cryptography.Xml.KeyInfo();

                    keyInfo.AddClause(new KeyInfoX509Data(cert));

                    signedXml.KeyInfo = keyInfo;

                    signedXml.TryComputeSignature(!signAsPinProtected);

                    XmlElement xmlDigitalSignature = signedXml.GetXml();

                    //verify signature, so we don't cause the PinCache to purge the pin which was just set and caused SetPin
                    //update time

                    //first resolve external references
                    XmlNamespaceManager nsmgr_doc_dsig = new XmlNamespaceManager(doc_XmlDoc.NameTable);
                    nsmgr_doc_dsig.AddNamespace("dsig", "http://www.w3.org/2000/09/xmldsig#");

                    if (!SignatureVerification.VerifyXmlSignature(xmlDigitalSignature, cert, nsmgr_doc_dsig, null))
                    {
                        UuidRequestCreator.ClearAll();
                        throw new Exception("Signature verification failed.");
                    }

                    UuidRequestCreator.ClearAll();
                    return new KeyValuePair<XmlElement, string>(xmlDigitalSignature, izdajaZdravila_formattedXml);
                },

                (result, odg) => { if (result != null) { odg.Podpis = ((KeyValuePair<XmlElement, string>)result).Key.OuterXml; odg.Dokument = ((KeyValuePair<XmlElement, string>)result).Value; } }
           );
        }

        /// <summary>
        /// Forwards a signed dispense cancellation. Failures propagate as with the other signed
        /// pass-throughs.
        /// </summary>
        public string cancelDispenseOperation(DocWithSignatureParamsType cancelDispenseWithSignatureRequest)
        {
            return dispenseServiceAdapter.cancelDispenseOperation(cancelDispenseWithSignatureRequest);
        }

        /// <summary>
        /// The query methods below forward the request string unchanged to the query adapter and
        /// return its result. They use no error wrapper and no permission check.
        /// </summary>
        public string customQuery(string queryRequest)
        {
            return queryServiceAdapter.customQuery(queryRequest);
        }

        public string customQueryExtended(string queryRequest)
        {
            return queryServiceAdapter.customQueryExtended(queryRequest);
        }

        /// <summary>
        /// Each PrescriptionInfo lookup differs only in the adapter method it calls. The request
        /// string's format is decided by the adapter.
        /// </summary>
        public PrescriptionInfo queryDispenseById(string queryRequest)
        {
            return queryServiceAdapter.queryDispenseById(queryRequest);
        }

        public PrescriptionInfo queryDispenseByItemId(string queryRequest)
        {
            return queryServiceAdapter.queryDispenseByItemId(queryRequest);
        }

        public PrescriptionInfo queryPrescriptionByGeneratedId(string queryRequest)
        {
            return queryServiceAdapter.queryPrescriptionByGeneratedId(queryRequest);
        }

        public PrescriptionInfo queryPrescriptionById(string queryRequest)
        {
            return queryServiceAdapter.queryPrescriptionById(queryRequest);
        }

        public PrescriptionInfo queryPrescriptionByItemId(string queryRequest)
        {
            return queryServiceAdapter.queryPrescriptionByItemId(queryRequest);
        }


        /// <summary>
        /// Sets ReturnSignature on the query adapter's security header, so it affects later calls
        /// through that adapter. Because the service instance is single, the setting applies to
        /// every caller.
        /// </summary>
        public void SetReturnSignature(bool vrniPodpis)
        {
            queryServiceAdapter.SecurityTokenHeader.ReturnSignature = vrniPodpis;
        }

        /// <summary>
        /// Reaches the remote service through the query adapter. pingIKServer below answers locally
        /// without any remote call.
        /// </summary>
        public string ping()
        {
            return queryServiceAdapter.ping();
        }

        /// <summary>
        /// Reports the file version of the executing assembly as the text of one OK message. Any
        /// failure reading it is handled by ExecuteAndHandleErrors.
        /// </summary>
        public Odgovor pingIKServer()
        {
            Log.Info("IKServer ping");

            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<Odgovor>(
                                    () =>
                                    {
                                        // FileVersion is read from the assembly file on disk. The
                                        // second delegate receives it as returnObj and casts it
                                        // back to string.
                                        return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                                    },
                                    (returnObj, odg) =>
                                    {
                                        odg.SeznamSporocil = new Sporocilo[]
                                        {
                                            new Sporocilo()
                                            {
                                                Status = S11StatusOperacije.OK,
                                                Opis = returnObj as string

                                            }
                                        };
                                    }
                                 );            
        }

        /// <summary>
        /// Doctors and pharmacists share one implementation. The runtime type of posiljatelj then
        /// picks both the required permission and the sender type.
        /// </summary>
        public Odgovor NovoSporociloZdravnika(string idPredpisa, string sporocilo, Zdravnik posiljatelj)
        {
            return NovoSporociloZdravstvenegaDelavca(idPredpisa, sporocilo, posiljatelj);
        }

        public Odgovor NovoSporociloFarmacevta(string idPredpisa, string sporocilo, Farmacevt posiljatelj)
        {
            return NovoSporociloZdravstvenegaDelavca(idPredpisa, sporocilo, posiljatelj);
        }

        /// <summary>
        /// Starts a conversation on a prescription. Organization and person BPI come from the
        /// logged-in session and the name comes from the sender, with the time set to local now.
        /// The check delegate requires ODDAJA_RECEPTA for a Zdravnik and IZDAJANJE_ZDRAVILA for a
        /// Farmacevt, and calls no SecurityPrecondition for any other sender type. The sender is
        /// then validated against the session BPI. The result is not mapped into the Odgovor.
        /// </summary>
        private Odgovor NovoSporociloZdravstvenegaDelavca(string idPredpisa, string sporocilo, ZdravstveniDelavec posiljatelj)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<Odgovor>(
                () => 
                {
                    // osebaIme falls back to the session name only when GetNaziv returns null; an
                    // empty string is sent as is. tipPosiljatelja is ZDRAVNIK for a Zdravnik and
                    // FARMACEVT for every other sender.
                    return conversationServiceAdapter.newConversation(new ConversationRequestType()
                    {
                        bpiOrganizacija = varnostnaShema.VrniInstitucijo().IdBPI,
                        organizacijaIme = varnostnaShema.VrniInstitucijo().Naziv,
                        bpiOseba = varnostnaShema.VrniIdBPI(),
                        osebaIme = posiljatelj.GetNaziv() ?? varnostnaShema.VrniNaziv(),
                        datum = DateTime.Now,
                        idPredpisa = idPredpisa,
                        sporocilo = sporocilo,
                        tipPosiljatelja = (posiljatelj is Zdravnik) ? ConversationRequestTypeTipPosiljatelja.ZDRAVNIK : ConversationRequestTypeTipPosiljatelja.FARMACEVT
                    });
                },
                (returnObj, odg) =>
                    {
                    },
                () =>
                {
                    //permissions su odvisni od tipa ustvarjalca
                    if (posiljatelj is Zdravnik)
                    {
                        // SecurityPrecondition may log out and back in first when the token has
                        // expired, before the permission is tested.
                        this.SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    }
                    else if (posiljatelj is Farmacevt)
                    {
                        this.SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());
                    }

                    // The sender is validated against the BPI of the logged-in user.
                    MessagingValidator.Validate(posiljatelj, varnostnaShema.VrniIdBPI());
                }
                 );
        }

        /// <summary>
        /// Searches conversations. datumIzbran sets all four date Specified flags together, and the
        /// same datumOd and datumDo fill both the date and the date-time fields. Only the two known
        /// TipKonzultacije values set a status. Example: tipKonzultacije 99 gives BREZ_PODATKA with
        /// statusSpecified false, so no status is sent and the search is not filtered by it.
        /// </summary>
        public IsciSporocilaOdgovor IsciSporocila(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo, bool datumIzbran, int tipKonzultacije)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<IsciSporocilaOdgovor>(
                () =>
                {
                    return conversationServiceAdapter.searchConversations(new ConversationSearchType()
                    {
                        bpiOrganizacija = poizvedovalecInstitucijaBPI,
                        bpiOseba = poizvedovalecBPI,
                        datumOd = datumOd,
                        datumOdSpecified = datumIzbran,
                        datumDo = datumDo,
                        datumDoSpecified = datumIzbran,
                        datumCasOd = datumOd,
                        datumCasOdSpecified = datumIzbran,
                        datumCasDo = datumDo,
                        datumCasDoSpecified = datumIzbran,
                        idPacienta = idPacienta,
                        idPredpisa = idPredpisa,
                        status = tipKonzultacije == (int)TipKonzultacije.Odgovorjeno ? ConversationSearchTypeStatus.ODGOVORJENO : 
                                    tipKonzultacije == (int)TipKonzultacije.Neodgovorjeno ? ConversationSearchTypeStatus.CAKAJOC_NA_ODGOVOR :
                                    ConversationSearchTypeStatus.BREZ_PODATKA,
                        statusSpecified = tipKonzultacije == (int)TipKonzultacije.Odgovorjeno || tipKonzultacije == (int)TipKonzultacije.Neodgovorjeno
                    });                    
                },
                (returnObj, odg) =>
                {
                    // A null reply is reported as an error, while an empty array goes on to the
                    // mapper.
                    if (returnObj == null)
                        throw new SplosnaIzjema("Na strežniku ni podatkov o sporočilih.");
                    
                    // The as-cast passes null to the mapper when the adapter returns a different
                    // type.
                    odg.Rezultat = Mappings.MapConversationQueryResponse(returnObj as ConversationRecordType[]);
                },
                () =>
                {
                    //permissions su odvisni od tipa ustvarjalca
                    if (!String.IsNullOrEmpty(poizvedovalecBPI))
                    {
                        // The permission checks follow which BPIs are given, not who is logged in.
                        // Example: both given means two SecurityPrecondition calls, ODDAJA_RECEPTA
                        // then IZDAJANJE_ZDRAVILA, each of which must pass. Neither given means no
                        // permission check and no token refresh.
                        this.SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    }

                    if (!String.IsNullOrEmpty(poizvedovalecInstitucijaBPI))
                    {
                        this.SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());
                    }

                    // The search fields are validated after the permission checks, in the same
                    // check delegate.
                    MessagingValidator.Validate(idPredpisa, idPacienta, poizvedovalecBPI, poizvedovalecInstitucijaBPI);
                }
                 );
        }

        /// <summary>
        /// Searches system messages for the querying person and an optional prescription. Empty
        /// strings are sent as null. The permission follows the type of poizvedovalec as in
        /// NovoSporociloZdravstvenegaDelavca. The person is validated against the session BPI
        /// before the search fields are.
        /// </summary>
        public IsciSistemskaSporocilaOdgovor IsciSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<IsciSistemskaSporocilaOdgovor>(
                () =>
                {
                    String bpiOseba = poizvedovalec.IdBPI;
                    // The person's own BPI is the filter, so only that person's system messages
                    // are requested.
                    return conversationServiceAdapter.searchSystemMessages(new SystemMessagesSearchType()
                    {
                        bpiOseba = String.IsNullOrEmpty(bpiOseba) ? null : bpiOseba,
                        idPredpisa = String.IsNullOrEmpty(idPredpisa) ? null : idPredpisa
                    });
                },
                (returnObj, odg) =>
                {
                    // A null reply is an error and an empty array is mapped normally. The as-cast
                    // gives null if the adapter returns another type.
                    if (returnObj == null)
                        throw new SplosnaIzjema("Na strežniku ni podatkov o sistemskih sporočilih.");

                    odg.Rezultat = Mappings.MapSystemMessagesQueryResponse(returnObj as SystemMessageRecordType[]);
                },
                () =>
                {
                    
                    // bpiOseba is given its value only after ValidateAll has accepted the person.
                    String bpiOseba = null;
                    //permissions su odvisni od tipa ustvarjalca, bpiOseba pa od tipa korisnika, ki izvaja poizvedbo
                    if (poizvedovalec is Zdravnik)
                    {
                        this.SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    }
                    else if (poizvedovalec is Farmacevt)
                    {
                        this.SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());
                    }

                    // ValidateAll checks the whole person against the logged-in BPI before the
                    // narrower Validate call. Patient and institution are passed as empty strings
                    // because this search does not use them.
                    MessagingValidator.ValidateAll(poizvedovalec, varnostnaShema.VrniIdBPI());                    
                    bpiOseba = poizvedovalec.IdBPI;

                    MessagingValidator.Validate(idPredpisa, String.Empty, bpiOseba, String.Empty);
                }
                 );
        }

        /// <summary>
        /// Marks system messages as read with the same filter, the same empty-to-null handling and
        /// the same checks as IsciSistemskaSporocila. The second delegate is empty, so the Odgovor
        /// carries only what ExecuteAndHandleErrors sets.
        /// </summary>
        public Odgovor PreberiSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<Odgovor>(
                () =>
                {
                    String bpiOseba = poizvedovalec.IdBPI;
                    return conversationServiceAdapter.markSystemMessagesAsRead(new SystemMessagesSearchType()
                    {
                        bpiOseba = String.IsNullOrEmpty(bpiOseba) ? null : bpiOseba,
                        idPredpisa = String.IsNullOrEmpty(idPredpisa) ? null : idPredpisa
                    });
                },
                (returnObj, odg) =>
                {
                },
                () =>
                {
                    //permissions su odvisni od tipa ustvarjalca
                    if (poizvedovalec is Zdravnik)
                    {
                        this.SecurityPrecondition(VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    }
                    else if (poizvedovalec is Farmacevt)
                    {
                        this.SecurityPrecondition(VSPraviceEnum.IZDAJANJE_ZDRAVILA.ToString());
                    }

                    // The person is checked against the session BPI before the filter values are
                    // validated. A mismatch stops the call before anything is marked as read.
                    MessagingValidator.ValidateAll(poizvedovalec, varnostnaShema.VrniIdBPI());
                    String bpiOseba = poizvedovalec.IdBPI;
                    MessagingValidator.Validate(idPredpisa, String.Empty, bpiOseba, String.Empty);
                }
                 );
        }

        /// <summary>
        /// First renews the session when the SAML token is invalid, by logging out and logging in
        /// again with the same certificate, source and institution. It then accepts the call if any
        /// one of requiredGrants is authorized. Example: grants ("A", "B") where only B is held
        /// pass on the second check. Null or no grants pass without a check. A failed logout,
        /// re-login or permission check throws SplosnaIzjema.
        /// </summary>
        private void SecurityPrecondition(params string[] requiredGrants)
        {
            bool permissionsGranted = false;

            if (!this.varnostnaShema.IsSamlTokenValid())
            {
                Log.Info("Varnostna seja je pretekla. Izvajam ponovno prijavo.");

                X509Certificate2 cert = this.varnostnaShema.GetClientCertificate();

                // The session's client certificate is re-encoded as the Base64 string Login
                // expects. For a card source Login replaces it again with the card certificate.
                string b64CertificateData = Convert.ToBase64String(cert.RawData);

                // Source and institution are read before Logout, so Login receives the values of
                // the expired session whatever Logout resets.
                S35VirCertifikata zeljeniCert = this.varnostnaShema.VirCertifikata;
                Institucija zeljenaInst = this.varnostnaShema.VrniInstitucijo();

                // Logout returns OK unless it throws, so in the shown code this status check does
                // not fire and an exception from Logout propagates instead.
                Odgovor odg = this.Logout();
                if (odg.Status != S11StatusOperacije.OK)
                {
                    throw new SplosnaIzjema("Napaka ob odjavi pred ponovno prijavo (pretekla varnostna seja): " + odg.GetSporocilo(), odg.GetSporociloCode());
                }

                // Login reports failure through its Odgovor status rather than by throwing, so the
                // status must be checked. The session message and code are passed on in the
                // SplosnaIzjema.
                odg = this.Login(b64CertificateData, zeljeniCert, zeljenaInst);
                if (odg.Status != S11StatusOperacije.OK)
                {
                    throw new SplosnaIzjema("Napaka ob ponovni prijavi (pretekla varnostna seja): " + odg.GetSporocilo(), odg.GetSporociloCode());
                }
            }

            if (requiredGrants != null && requiredGrants.Length > 0)
            {
                foreach (var requiredGrant in requiredGrants)
                {
                    // Each grant is checked through a proxy from OperationsFactory that is built
                    // on this security scheme with no adapters, and the loop stops at the first
                    // grant that is held.
                    permissionsGranted = OperationsFactory.GetOperationsProxy(this.varnostnaShema, null, null, null, null).IsAuthorized(requiredGrant);
                    if (permissionsGranted)
                    {
                        break;
                    }
                }                
            }
            else
            {
                // An empty or null grant list only renews the session and never refuses the call.
                permissionsGranted = true;
            }

            if(!permissionsGranted)
            {
                // Reached when no listed grant is held.
                throw new SplosnaIzjema("Nimate pravic za izvajanje želene operacije.");
            }
        }
    }
}
