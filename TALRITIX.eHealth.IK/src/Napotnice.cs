/*
 * Exposes the referral (napotnica) API to COM and .NET callers. Each public operation logs its
 * entry, builds a fresh operations proxy from OperationsFactory using the shared security scheme
 * and COS adapter, and forwards the call. Version guards refuse V1-only or V2-only calls according
 * to the configured WebServicesVersion. Create, update and cancel run inside
 * ExecuteAndHandleErrors: a precondition re-logs in on an expired SAML token, checks grants,
 * validates the referral and fills a missing doctor name, then the openEHR XML is sent, XDS
 * handles are read, and a signature is obtained from the signing dialog or verified and submitted.
 * Every XML-suffixed method deserializes its XML arguments, calls its typed twin and serializes
 * the answer.
 */
namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// The fixed GUID keeps the COM class identifier stable across builds. ClassInterfaceType.None
    /// stops the runtime from generating a class interface, so COM clients reach these members only
    /// through the implemented INapotnice interface.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("70A7A766-8054-433F-BFB5-24FD98082703")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class Napotnice : TALRITIX.eHealth.IK.Vmesniki.INapotnice
    {
        private readonly bool testMode;
        /// <summary>
        /// PingENAR calls this COS adapter directly. Every other remote call hands it, together
        /// with varnostnaShema, to OperationsFactory.GetOperationsProxy, so a proxy is rebuilt on
        /// each call from these two shared objects and is never kept in a field.
        /// </summary>
        private readonly TALRITIX.eHealth.IK.ICOSWebService cosServiceAdapter;
        /// <summary>
        /// Login session state: client certificate, SAML token, roles, institution and the BPI
        /// identifiers. The request builders below copy these into every COS request. Login, Logout
        /// and SecurityPrecondition act on the session through it.
        /// </summary>
        private readonly TALRITIX.eHealth.IK.VarnostnaShema.IVarnostnaShema varnostnaShema;
        /// <summary>
        /// Used only when CasovnaDiagnostikaSpecified and CasovnaDiagnostika are both true. It is
        /// reset and started when visualise-and-sign begins, stopped before the signing dialog
        /// opens, and reset again on failure. Being one instance field, it is shared by every call
        /// on the same object.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch stopwatch;
        /// <summary>
        /// Composite format template with a single {0} slot for string.Format.
        /// </summary>
        public const string UserAgent = "IK/{0}";
        /// <summary>
        /// Parameterless constructor needed for COM activation. It wires the production COS adapter
        /// and a security scheme bound to the ENarocanje application, with testMode false.
        /// </summary>
        public Napotnice()
            : this(
             testMode: false,
             cosServiceAdapter: new TALRITIX.eHealth.IK.COSServiceAdapter(),
             varnostnaShema: new TALRITIX.eHealth.IK.VarnostnaShema.VarnostnaShema(TALRITIX.eHealth.IK.Model.Application.ENarocanje)
             )
        {
        }
        /// <summary>
        /// Injection constructor used by the public one and by in-assembly callers to supply their
        /// own adapter and security scheme. The order is: fields first, then the remote-session
        /// hook, then logging and PinCaching initialisation. An exception from
        /// PinCachingUtils.Initialize leaves the constructor only after the finally block has
        /// restored the log level.
        /// </summary>
        internal Napotnice(
            bool testMode,
            TALRITIX.eHealth.IK.ICOSWebService cosServiceAdapter,
            TALRITIX.eHealth.IK.VarnostnaShema.IVarnostnaShema varnostnaShema)
        {
            this.testMode = testMode;
            this.cosServiceAdapter = cosServiceAdapter;
            this.varnostnaShema = varnostnaShema;
            this.stopwatch = new System.Diagnostics.Stopwatch();
            // In a remote session, configuration changes have to reach the IKServer side, so the
            // static handler is attached to the static IKConfig event. Each instance constructed
            // in a remote session adds one more subscription of the same handler.
            if (TALRITIX.eHealth.IK.IKServer.OperationsHelper.RunningRemote())
            {
                
                    TALRITIX.eHealth.IK.Konfiguracija.IKConfig.OnConfigurationChanged += new TALRITIX.eHealth.IK.Konfiguracija.IKConfig.ConfigurationChanged(IKConfig_OnConfigurationChanged);
                
            }
            // we must be able to write to the log
            var logger = (log4net.Repository.Hierarchy.Logger)TALRITIX.eHealth.IK.Napotnice.Log.Logger;
            // The configured level is saved so the finally block can restore it. In between,
            // Level.All lets the Info lines below be written even when the logger is configured
            // above Info.
            log4net.Core.Level logLevel = logger.Level;
            logger.Level = log4net.Core.Level.All;
            try
            {
                Log.Info("Napotnice");
                // The assembly diagnostics are best effort. Any failure here is logged as an error
                // and startup continues, for example FileInfo throwing on an empty Location.
                try
                {
                    // For the executing assembly, logs the name with the assembly version when
                    // there is one, then the name with the file's last write time.
                    if (System.Reflection.Assembly.GetExecutingAssembly() != null &&
                            System.Reflection.Assembly.GetExecutingAssembly().GetName() != null)
                    {
                        if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version != null)
                        {
                            Log.Info(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ", " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
                        }
                        Log.Info(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ", " + new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).LastWriteTime);
                    }
                    // GetEntryAssembly returns null when the process was not started from a
                    // managed executable, as with a native COM host, so this block is then
                    // skipped.
                    if (System.Reflection.Assembly.GetEntryAssembly() != null &&
                        System.Reflection.Assembly.GetEntryAssembly().GetName() != null)
                    {
                        if (System.Reflection.Assembly.GetEntryAssembly().GetName().Version != null)
                        {
                            Log.Info(System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ", " + System.Reflection.Assembly.GetEntryAssembly().GetName().Version);
                        }
                        Log.Info(System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ", " + new System.IO.FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location).LastWriteTime);
                    }
                    // The product version comes from the file's version resource, which can differ
                    // from the assembly version logged above. An empty Location skips this block
                    // because GetVersionInfo needs a file path.
                    if (System.Reflection.Assembly.GetExecutingAssembly() != null &&
                            System.Reflection.Assembly.GetExecutingAssembly().GetName() != null &&
                            !string.IsNullOrEmpty(System.Reflection.Assembly.GetExecutingAssembly().Location))
                    {
                        System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        Log.Info(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ", " + fileVersionInfo.ProductVersion);
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Error("Logiranje osnovnih IKLib informacij je bilo neuspešno: ", ex);
                }
                // For remote sessions, the client address is logged once per constructed instance.
                if (TALRITIX.eHealth.IK.IKServer.OperationsHelper.RunningRemote())
                {
                    Log.Info("Remote session detected.");
                    Log.Info(string.Format("Client IP: {0}", TALRITIX.eHealth.IK.IKServer.OperationsHelper.GetClientAddress()));
                }
                Log.Info("Initializing PinCaching.");
                // Initialisation sits inside the try, so the finally block restores the log level
                // whether or not it throws.
                TALRITIX.eHealth.IK.DigSig.PinCaching.PinCachingUtils.Initialize();
            }
            finally
            {
                // Restores the saved level. Without this, every later message on this shared
                // logger would keep being written at All.
                logger.Level = logLevel;
            }
        }
        /// <summary>
        /// KonfigurirajOkolje and Konfiguriraj pass straight through to ConfigCommon. They do not
        /// log entry and use neither the security scheme nor a proxy.
        /// </summary>
        public TALRITIX.eHealth.IK.Model.Odgovor KonfigurirajOkolje(string okolje)
        {
            return TALRITIX.eHealth.IK.Konfiguracija.ConfigCommon.KonfigurirajOkolje(okolje);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor Konfiguriraj(string konfiguracija)
        {
            return TALRITIX.eHealth.IK.Konfiguracija.ConfigCommon.Konfiguriraj(konfiguracija);
        }
        // public methods - metode API-ja
        public TALRITIX.eHealth.IK.Model.Odgovor Login(string b64EncodedCertPublicKey, TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata virCertifikata, TALRITIX.eHealth.IK.Model.EHealthBase.Institucija institucija)
        {
            Log.Info("Entering method...");
            // The proxy is created for this call from the shared security scheme and adapter.
            // Logout and Login below both run on this same proxy instance.
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // Any existing session is ended before the new login, so a repeated Login replaces the
            // previous identity. The Logout answer is ignored, so a failed or needless logout does
            // not stop the login.
            operationsProxy.Logout();
            return operationsProxy.Login(b64EncodedCertPublicKey, virCertifikata, institucija);
        }
        private static bool GetCertificateFromPK(TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata certificateSource)
        {
            return certificateSource == TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata.KDP ||
                   certificateSource == TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata.NDP;
        }
        private bool HandleUserMessages(string b64EncodedCertPublicKey, System.Security.Cryptography.X509Certificates.X509Certificate2 pkCertificate)
        {
            var messages = varnostnaShema.GetUserMessages(b64EncodedCertPublicKey, TALRITIX.eHealth.IK.Model.Application.ENarocanje);
            if (messages != null)
            {
                foreach (var message in messages)
                {
                    try
                    {
                        message.Process(b64EncodedCertPublicKey, pkCertificate, TALRITIX.eHealth.IK.Model.Application.ENarocanje);
                        if (message.Processed)
                        {
                            if (message.RequireSignature)
                            {
                                varnostnaShema.SubmitSignedMessage(b64EncodedCertPublicKey, message);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error("Error processing user message " + message.Id + ": " + ex.Message);
                        message.SetNonProcessed();
                    }
                }
                return System.Linq.Enumerable.All(messages, message => message.Processed);
            }
            return true;
        }
        public TALRITIX.eHealth.IK.Model.Odgovor Logout()
        {
            Log.Info("Entering method...");
            // Logout uses a fresh proxy like every other operation. SecurityPrecondition calls
            // this method and treats a non-OK answer as fatal to its re-login.
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.Logout();
        }
        public TALRITIX.eHealth.IK.Model.IzbiraCertifikataOdgovor IzbiraCertifikata()
        {
            // The GUI certificate picker runs inside ExecuteAndHandleErrors. onComplete receives
            // the selected object and fills Base64RawData with the certificate's DER bytes encoded
            // as Base64.
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<TALRITIX.eHealth.IK.Model.IzbiraCertifikataOdgovor>(
                akcija: () => TALRITIX.eHealth.IK.Helpers.DigSigHelper.SelectCertificateGUI(TALRITIX.eHealth.IK.Model.Application.ENarocanje),
                onComplete: (cert, odg) =>
                {
                    if (cert != null)
                    {
                        odg.Base64RawData = System.Convert.ToBase64String((cert as System.Security.Cryptography.X509Certificates.X509Certificate2).RawData);
                    }
                    else
                    {
                        // A null selection, such as a picker closed without a choice, is raised as
                        // SplosnaIzjema from onComplete instead of returning an empty
                        // Base64RawData.
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Digitalno potrdilo ni izbrano.");
                    }
                }
            );
        }

        public TALRITIX.eHealth.IK.Model.VrniStatusPrijaveOdgovor VrniStatusPrijave()
        {
            try
            {
                // JePrijavljen is derived only from whether the security scheme returns a
                // certificate.
                var certificate = varnostnaShema.GetClientCertificate();
                // The roles result is discarded. Any exception this call throws is handled by the
                // catch blocks below, so removing it would change which failures get reported.
                varnostnaShema.GetUserRoles();
                return new TALRITIX.eHealth.IK.Model.VrniStatusPrijaveOdgovor()
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK,
                    JePrijavljen = certificate != null,
                    IdBPI = varnostnaShema.VrniIdBPI(),
                    Id = varnostnaShema.VrniId(),
                    Name = varnostnaShema.VrniNaziv(),
                    B64EncodedClientCert = varnostnaShema.B64EncodedClientCert,
                    IsFarmacevt = varnostnaShema.IsFarmacevt(),
                    IsSestraAdministrator = varnostnaShema.IsSestraAdministrator()
                };
            }
            catch (TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema ex)
            {
                // A SplosnaIzjema whose Code is "UserNotLoggedIn" counts as a normal logged-out
                // state and yields Status OK with JePrijavljen false. Any other code yields
                // Napaka. Exceptions of other types give Napaka with every other field left at its
                // default.
                Log.Error(ex.Message);
                return new TALRITIX.eHealth.IK.Model.VrniStatusPrijaveOdgovor()
                {
                    Status = (ex.Code == "UserNotLoggedIn" ? TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK : TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka),
                    JePrijavljen = false
                };
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                return new TALRITIX.eHealth.IK.Model.VrniStatusPrijaveOdgovor()
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka
                };
            }
        }
        public TALRITIX.eHealth.IK.Model.VrniUrlZaOddajoVlogeOdgovor VrniUrlZaOddajoVloge(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso)
        {
            // The portal host is picked from the IKLib_Production setting, and predefinedUserType
            // is always ZDRAVNIK. Optional prefill parameters are appended afterwards.
            string urlRedirect = string.Format("https://{0}/VS.web/prosnjaDodelPrav?predefinedUserType={1}",
                                                                                (TALRITIX.eHealth.IK.Properties.Settings.Default.IKLib_Production ?
                                                                                "portal.example" : "portal-test.example"),
                                                                                "ZDRAVNIK");
            // Each prefill parameter is added only when non-empty, always in the order preBPI,
            // preOrgBPI, preEmail, preTel, preEMSO. Example: with only email "a" and emso "b", the
            // query ends with "&preEmail=a&preEMSO=b".
            if (!string.IsNullOrEmpty(zdravstveniDelavecBPI))
            {
                urlRedirect = urlRedirect + "&preBPI=" + zdravstveniDelavecBPI;
            }
            if (!string.IsNullOrEmpty(institucijaBPI))
            {
                urlRedirect = urlRedirect + "&preOrgBPI=" + institucijaBPI;
            }
            if (!string.IsNullOrEmpty(email))
            {
                urlRedirect = urlRedirect + "&preEmail=" + email;
            }
            if (!string.IsNullOrEmpty(tel))
            {
                urlRedirect = urlRedirect + "&preTel=" + tel;
            }
            if (!string.IsNullOrEmpty(emso))
            {
                urlRedirect = urlRedirect + "&preEMSO=" + emso;
            }

            // No remote call is made here, so Status is always OK.
            return new TALRITIX.eHealth.IK.Model.VrniUrlZaOddajoVlogeOdgovor()
            {
                Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK,
                Url = urlRedirect
            };
        }
        public TALRITIX.eHealth.IK.Model.VrniProsteBlokTermineOdgovor VrniProsteBlokTermine(TALRITIX.eHealth.IK.Model.Enum.S34Regija regija, string sifraStoritve, TALRITIX.eHealth.IK.Model.Enum.S22StopnjaNujnosti stopnjaNujnosti)
        {
            Log.Info("Entering method...");
            // Most operations below follow this same pattern: log entry, build a proxy from the
            // shared security scheme and adapter, forward the arguments unchanged and return the
            // proxy's answer as it is.
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VrniProsteBlokTermine(regija, sifraStoritve, stopnjaNujnosti);
        }
        public TALRITIX.eHealth.IK.Model.PriklicTerminaOdgovor PriklicTermina(string sifraInstitucije, string sifraStoritve, string idNapotnice, TALRITIX.eHealth.IK.Model.Enum.S22StopnjaNujnosti nujnost, System.DateTime zacetniDatum, TALRITIX.eHealth.IK.Model.EHealthBase.Pacient pacient, string diagnoza, string cas, TALRITIX.eHealth.IK.Model.EHealthBase.NullableBoolean zaNavedenimCasom)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // The COM-friendly NullableBoolean wrapper becomes a bool?: a null wrapper becomes
            // null, otherwise its Vrednost is used.
            return operationsProxy.PriklicTermina(sifraInstitucije, sifraStoritve, idNapotnice, nujnost, zacetniDatum, pacient, diagnoza, cas, zaNavedenimCasom == null ? default(bool?) : zaNavedenimCasom.Vrednost);
        }
        public TALRITIX.eHealth.IK.Model.RezervirajTerminOdgovor RezervirajTermin(TALRITIX.eHealth.IK.Model.Napotnice.ProstiTermin prostiTermin, TALRITIX.eHealth.IK.Model.EHealthBase.Pacient pacient, string idNapotnice, string diagnoza, bool kontrolniPregled, bool zahtevaPacienta, bool medicinskoPogojeno, System.DateTime datumRezervacije)
        {
            Log.Info("Entering method...");
            // V1-only operation. With WebServicesVersion 2 or higher, it returns a Napaka answer
            // carrying COS_GeneralError without contacting the service; V2 callers use
            // RezervirajTerminV2 instead.
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion > 1)
            {
                return new TALRITIX.eHealth.IK.Model.RezervirajTerminOdgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji višji kot 1, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // The V1 booleans are mapped onto the V2 enums by numeric cast. zahtevaPacienta true
            // becomes S38ZeljePacienta value 1 and false becomes 0. medicinskoPogojeno true
            // becomes S39MedicinskoPogojeno value 4 and false becomes 0. Both V2-only flags are
            // sent as false.
            return operationsProxy.RezervirajTermin(prostiTermin, pacient, idNapotnice, diagnoza, kontrolniPregled, (TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta)(zahtevaPacienta ? 1 : 0), (TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno)(medicinskoPogojeno ? 4 : 0), datumRezervacije, default(bool), default(bool));
        }
        public TALRITIX.eHealth.IK.Model.RezervirajTerminOdgovor RezervirajTerminV2(TALRITIX.eHealth.IK.Model.Napotnice.ProstiTermin prostiTermin, TALRITIX.eHealth.IK.Model.EHealthBase.Pacient pacient, string idNapotnice, string diagnoza, bool kontrolniPregled, TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta zahtevaPacienta, TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno medicinskoPogojeno, System.DateTime datumRezervacije, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini)
        {
            Log.Info("Entering method...");
            // V2-only operation, the mirror of the V1 guard. Below version 2 it returns
            // COS_GeneralError without calling the service.
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion < 2)
            {
                return new TALRITIX.eHealth.IK.Model.RezervirajTerminOdgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji nižji od 2, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // The caller's enum values and both extra flags go unchanged to the same proxy method
            // that the V1 variant uses.
            return operationsProxy.RezervirajTermin(prostiTermin, pacient, idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta, medicinskoPogojeno, datumRezervacije, zeliDolocenegaZdravnika, seznanjenOstaliTermini);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor RazveljaviTermin(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, string razlogPreklica)
        {
            Log.Info("Entering method...");
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion > 1)
            {
                return new TALRITIX.eHealth.IK.Model.Odgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji višji kot 1, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            // On V1, the request is delegated to RazveljaviTerminV2 with reason code NiDoloceno
            // and razlogPreklica as the description, so both entry points end in one proxy call.
            return this.RazveljaviTerminV2(rezerviranTermin, TALRITIX.eHealth.IK.Model.Enum.S37RazlogRazveljavitveNarocila.NiDoloceno, razlogPreklica);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor RazveljaviTerminV2(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, TALRITIX.eHealth.IK.Model.Enum.S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis)
        {
            Log.Info("Entering method...");
            // RazveljaviTerminV2 has no version guard, so it can be reached on both service
            // versions.
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.RazveljaviTermin(rezerviranTermin, razlogSifra, razlogOpis);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor UstvariObiskNaNapotnici(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, string idNapotnice, string diagnoza, bool kontrolniPregled, bool zahtevaPacienta, bool medicinskoPogojeno)
        {
            Log.Info("Entering method...");
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion > 1)
            {
                return new TALRITIX.eHealth.IK.Model.RezervirajTerminOdgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji višji kot 1, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // Same boolean-to-enum mapping as RezervirajTermin. The three trailing arguments are
            // false; the last one, terminPoPotekuZakonskihRokov, is given as false rather than
            // null.
            return operationsProxy.UstvariObiskNaNapotnici(rezerviranTermin, idNapotnice, diagnoza, kontrolniPregled, (TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta)(zahtevaPacienta ? 1 : 0), (TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno)(medicinskoPogojeno ? 4 : 0), default(bool), default(bool), false);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor UstvariObiskNaNapotniciV2(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, string idNapotnice, string diagnoza, bool kontrolniPregled, TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta zahtevaPacienta, TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno medicinskoPogojeno, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini, TALRITIX.eHealth.IK.Model.EHealthBase.NullableBoolean terminPoPotekuZakonskihRokov)
        {
            Log.Info("Entering method...");
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion < 2)
            {
                return new TALRITIX.eHealth.IK.Model.RezervirajTerminOdgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji nižji od 2, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // terminPoPotekuZakonskihRokov goes through the same NullableBoolean-to-bool?
            // conversion as PriklicTermina.
            return operationsProxy.UstvariObiskNaNapotnici(rezerviranTermin, idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta, medicinskoPogojeno, zeliDolocenegaZdravnika, seznanjenOstaliTermini, terminPoPotekuZakonskihRokov == null ? default(bool?) : terminPoPotekuZakonskihRokov.Vrednost);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor PrestaviTermin(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, System.DateTime novDatum, string tipTermina)
        {
            Log.Info("Entering method...");
            // PrestaviTermin moves a booking by new date and type on V1 only. PrestaviTerminV2
            // instead takes the whole new booking plus the V2 enums, and it is refused below
            // version 2.
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion > 1)
            {
                return new TALRITIX.eHealth.IK.Model.Odgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji višji kot 1, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.PrestaviTermin(rezerviranTermin, novDatum, tipTermina);
        }

        public TALRITIX.eHealth.IK.Model.Odgovor PrestaviTerminV2(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin novRezerviranTermin, TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta zahtevaPacienta, TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno medicinskoPogojeno)
        {
            Log.Info("Entering method...");
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion < 2)
            {
                return new TALRITIX.eHealth.IK.Model.RezervirajTerminOdgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji nižji od 2, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.PrestaviTerminV2(rezerviranTermin, novRezerviranTermin, zahtevaPacienta, medicinskoPogojeno);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor RazveljaviObiskNaNapotnici(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, string idNapotnice, string razveljavitelj)
        {
            Log.Info("Entering method...");
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion > 1)
            {
                return new TALRITIX.eHealth.IK.Model.Odgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji višji kot 1, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            // On V1, cancelling a visit is delegated to the V2 method with reason NiDoloceno and
            // an empty description.
            return RazveljaviObiskNaNapotniciV2(rezerviranTermin, idNapotnice, razveljavitelj, TALRITIX.eHealth.IK.Model.Enum.S37RazlogRazveljavitveNarocila.NiDoloceno, string.Empty);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor RazveljaviObiskNaNapotniciV2(TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin rezerviranTermin, string idNapotnice, string razveljavitelj, TALRITIX.eHealth.IK.Model.Enum.S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.RazveljaviObiskNaNapotnici(rezerviranTermin, idNapotnice, razveljavitelj, razlogSifra, razlogOpis);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor NapotnicaPorabljena(string idNapotnice, string zdravnikIzvajalecId, System.DateTime datumIzvedbe, string sifraStoritve, System.DateTime datumNaslKontrolnegaPregleda, bool datumNaslKontrolnegaPregledaDolocen, bool brezNaslKontrolnegaPregleda, bool zacetekZdravljenja)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.NapotnicaPorabljena(idNapotnice, zdravnikIzvajalecId, datumIzvedbe, sifraStoritve, datumNaslKontrolnegaPregleda, datumNaslKontrolnegaPregledaDolocen, brezNaslKontrolnegaPregleda, zacetekZdravljenja);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor RazveljaviPoraboNapotnice(string idNapotnice, string razveljavitelj)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.RazveljaviPoraboNapotnice(idNapotnice, razveljavitelj);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor SprejemPacientaNaNapotnico(string idNapotnice, TALRITIX.eHealth.IK.Model.Napotnice.Izvajalec izvajalec, System.DateTime datumSprejema)
        {
            // Admitting a patient on a referral and revoking that admission are forwarded
            // unchanged through the proxy.
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.SprejemPacientaNaNapotnico(idNapotnice, izvajalec, datumSprejema);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor RazveljaviSprejemPacientaNaNapotnico(string idNapotnice, string razveljavitelj)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.RazveljaviSprejemPacientaNaNapotnico(idNapotnice, razveljavitelj);
        }
        public TALRITIX.eHealth.IK.Model.OddajaPrilogeOdgovor OddajPrilogoNapotnice(string idNapotnice, byte[] priloga, System.DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov)
        {
            Log.Info("Entering method...");
            // The attachment bytes, creation date, metadata codes and title are forwarded
            // unchanged. PopraviPrilogoNapotnice and BrisiPrilogoNapotnice also identify the
            // existing attachment by its IHIdentifikacija and carry a reason.
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.OddajPrilogoNapotnice(idNapotnice, priloga, datumNastanka, metadataClassCode, metadataTypeCode, naslov);
        }
        public TALRITIX.eHealth.IK.Model.OddajaPrilogeOdgovor PopraviPrilogoNapotnice(string idNapotnice, byte[] priloga, System.DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov, TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija, string razlogZaSpremembo)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.PopraviPrilogoNapotnice(idNapotnice, priloga, datumNastanka, metadataClassCode, metadataTypeCode, naslov, ihIdentifikacija, razlogZaSpremembo);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor BrisiPrilogoNapotnice(string idNapotnice, TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija, string razlogZaBrisanje)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.BrisiPrilogoNapotnice(idNapotnice, ihIdentifikacija, razlogZaBrisanje);
        }
        public TALRITIX.eHealth.IK.Model.VrniPrilogoOdgovor VrniPrilogoNapotnice(TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija, string idNapotnice)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VrniPrilogoNapotnice(ihIdentifikacija, idNapotnice);
        }
        public TALRITIX.eHealth.IK.Model.VrniVsePrilogeOdgovor VrniVsePrilogeNapotnice(string idNapotnice)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VrniVsePrilogeNapotnice(idNapotnice);
        }
        /// <summary>
        /// The three visualisation entry points differ only in the OperacijeNapotnica value passed:
        /// Oddaja, Popravek or Razveljavitev. The private visualise-and-sign method chooses among
        /// them by the same value.
        /// </summary>
        public TALRITIX.eHealth.IK.Model.VizualizacijaOdgovor VizualizacijaNapotnice(string napotnica)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VizualizacijaNapotnice(napotnica, TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Oddaja);
        }
        public TALRITIX.eHealth.IK.Model.VizualizacijaOdgovor VizualizacijaPopravkaNapotnice(string napotnica)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VizualizacijaNapotnice(napotnica, TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Popravek);
        }
        public TALRITIX.eHealth.IK.Model.VizualizacijaOdgovor VizualizacijaRazveljavitveNapotnice(string napotnica)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VizualizacijaNapotnice(napotnica, TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Razveljavitev);
        }
        public TALRITIX.eHealth.IK.Model.PreveriSmerniceZaStoritevOdgovor PreveriSmerniceZaStoritev(string sifraStoritve)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // Guideline check for a service code, forwarded unchanged;
            // PreveriSmerniceZaStoritevXML wraps it.
            return operationsProxy.PreveriSmerniceZaStoritev(sifraStoritve);
        }
        public TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor OddajNapotnico(TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica napotnica, string podpis, string razlogZaDuplikat, string smernicaID, string adminSestraBPI, string papirniIdNapotnice)
        {
            Log.Info("Entering method...");
            // Submission is delegated to OddajDokument with the Napotnica type, the only type the
            // document helpers accept.
            return OddajDokument(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica,
                             napotnica,
                             podpis,
                             razlogZaDuplikat,
                             smernicaID,
                             adminSestraBPI,
                             papirniIdNapotnice);
        }
        public TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor PopraviNapotnico(TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica napotnica, string razlog, string podpis, string adminSestraBPI, string smerniceId, string razlogZaDuplikat, string papirniIdNapotnice)
        {
            Log.Info("Entering method...");
            // The update path depends on the configured service version. Above 1, the V2 helper
            // uses updateReferralWithSignOperation and signs the XML the service returns.
            // Otherwise the V1 helper uses updateReferralOperation and signs the locally built
            // XML. The razlog argument moves from first position to last in both calls.
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion > 1)
            {
                return this.PopraviDokumentV2(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica,
                             napotnica,
                             podpis,
                             adminSestraBPI,
                             smerniceId,
                             razlogZaDuplikat,
                             papirniIdNapotnice,
                             razlog);
            }
            else
            {
                return this.PopraviDokument(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica,
                             napotnica,
                             podpis,
                             adminSestraBPI,
                             smerniceId,
                             razlogZaDuplikat,
                             papirniIdNapotnice,
                             razlog);
            }
        }
        public TALRITIX.eHealth.IK.Model.Odgovor RazveljaviNapotnico(TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica napotnica, string razveljavitelj, string podpis)
        {
            Log.Info("Entering method...");
            // This cancellation entry point is V1-only. RazveljaviDokument validates the referral
            // and then sends a cancel request with no signature step.
            if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion > 1)
            {
                return new TALRITIX.eHealth.IK.Model.Odgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Sifra = "COS_GeneralError",
                            Opis = "Če uporabljate COS spletne storitve v verziji višji kot 1, klic te funkcije ni mogoč."
                        }
                    }
                };
            }

            return this.RazveljaviDokument(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica, napotnica, podpis, razveljavitelj);
        }
        public TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor RazveljaviNapotnicoV2(TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica napotnica, string razveljavitelj, string podpis)
        {
            Log.Info("Entering method...");
            // V2 cancellation has no version guard. It takes the reason code and description from
            // the referral model itself rather than from parameters.
            return this.RazveljaviDokumentV2(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica, napotnica, podpis, razveljavitelj, napotnica.RazlogRazveljavitveSifra, napotnica.RazlogRazveljavitve);
        }
        public TALRITIX.eHealth.IK.Model.VrniNapotnicoOdgovor VrniNapotnico(string napotnicaId, bool vrniPodpis)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // vrniPodpis is forwarded as an argument here, whereas the private VrniDokument sets
            // the same choice on the proxy with SetReturnSignature before its query.
            return operationsProxy.VrniNapotnico(napotnicaId, vrniPodpis);
        }
        public TALRITIX.eHealth.IK.Model.VrniNapotnicoPdfOdgovor VrniNapotnicoPdf(string napotnicaId, string pacientZZZSId)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VrniNapotnicoPdf(napotnicaId, pacientZZZSId);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor PopraviVeljavnostNapotnice(string napotnicaId, string pacientZZZSId, int veljavnost)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.PopraviVeljavnostNapotnice(napotnicaId, pacientZZZSId, veljavnost);
        }
        public TALRITIX.eHealth.IK.Model.Odgovor OddajCezmejniTermin(TALRITIX.eHealth.IK.Model.Napotnice.CezmejniTermin cezmejniTermin)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.OddajCezmejniTermin(cezmejniTermin);
        }
        public TALRITIX.eHealth.IK.Model.VrniSeznamNapotnicOdgovor VrniSeznamNapotnic(string pacientZZZSId, string zdravnikId, System.DateTime datumOd, bool datumOdIzbran, System.DateTime datumDo, bool datumDoIzbran, TALRITIX.eHealth.IK.Model.Enum.S26StatusNapotnice[] statusi)
        {
            Log.Info("Entering method...");
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // Each date filter comes with its own bool flag, and the value and flag are forwarded
            // together; the statusi array is passed on as given.
            return operationsProxy.VrniSeznamNapotnic(pacientZZZSId, zdravnikId, datumOd, datumOdIzbran, datumDo, datumDoIzbran, statusi);
        }
        public TALRITIX.eHealth.IK.Model.VrniRezerviranTerminOdgovor VrniRezerviranTermin(string idTermina)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VrniRezerviranTermin(idTermina);
        }
        public TALRITIX.eHealth.IK.Model.VrniRezerviraneTerminePacientaOdgovor VrniRezerviraneTerminePacienta(string pacientZZZSId, string sifraStoritve, bool vrniSprejeteTermine)
        {
            Log.Info("Entering method...");
            var operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            return operationsProxy.VrniRezerviraneTerminePacienta(pacientZZZSId, sifraStoritve, vrniSprejeteTermine);
        }
        /// <summary>
        /// Visualises a referral, shows it in the signing dialog and signs it on OK. Dialog
        /// outcomes: Cancel gives Preklicano with a SignatureCanceled warning. OK gives whatever
        /// PodpisNapotnice returns. Any other result keeps Status OK but carries the
        /// SignatureCanceled warning and no signature. Any exception becomes a Napaka answer
        /// holding the exception message.
        /// </summary>
        private TALRITIX.eHealth.IK.Model.PodpisOdgovor VizualizacijaInPodpisNapotnice(string napotnica, TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija,
                    TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica tipVizualizacije)
        {
            try
            {
                // Both CasovnaDiagnostikaSpecified and CasovnaDiagnostika must be true, so an
                // unset optional setting never enables timing.
                if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    this.stopwatch.Reset();
                    this.stopwatch.Start();
                }
                // The answer starts as an error, so a tipVizualizacije that matches none of the
                // branches below falls through and is returned as "Neznan tip vizualizacije.".
                var vizualizacijaOdgovor = new TALRITIX.eHealth.IK.Model.VizualizacijaOdgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[] { new TALRITIX.eHealth.IK.Model.Sporocilo { Opis = "Neznan tip vizualizacije." } }
                };
                if (tipVizualizacije == TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Oddaja)
                {
                    // These calls bind to the public single-argument visualisation methods, which
                    // reach the service through the proxy. This private overload takes three
                    // parameters, so there is no recursion.
                    vizualizacijaOdgovor = VizualizacijaNapotnice(napotnica);
                }
                else if (tipVizualizacije == TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Popravek)
                {
                    vizualizacijaOdgovor = VizualizacijaPopravkaNapotnice(napotnica);
                }
                else if (tipVizualizacije == TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Razveljavitev)
                {
                    vizualizacijaOdgovor = VizualizacijaRazveljavitveNapotnice(napotnica);
                }
                // A failed visualisation is returned with its own status and messages, and the
                // dialog is never opened.
                if (vizualizacijaOdgovor.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                {
                    return new TALRITIX.eHealth.IK.Model.PodpisOdgovor
                    {
                        Status = vizualizacijaOdgovor.Status,
                        SeznamSporocil = vizualizacijaOdgovor.SeznamSporocil
                    };
                }
                // The form is initialised with the visualisation, the session's client certificate
                // and the ENarocanje application.
                var signatureForm = new TALRITIX.eHealth.IK.DigSig.SignatureForm();
                signatureForm.Initialize(vizualizacijaOdgovor.Vizualizacija,
                    this.varnostnaShema.GetClientCertificate(), TALRITIX.eHealth.IK.Model.Application.ENarocanje);
                if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    // Timing stops before ShowDialog, so the logged time covers only visualisation
                    // and form preparation, not the time the user spends in the dialog. Example:
                    // 350.27 ms is logged as "350.3 ms" by the F1 format.
                    this.stopwatch.Stop();
                    Log.Info("Trajanje priprave prikaza vizualizacije napotnice: " + this.stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
                }
                var dialogResult = signatureForm.ShowDialog();
                var podpisOdgovor = new TALRITIX.eHealth.IK.Model.PodpisOdgovor
                {
                    Status = (dialogResult != System.Windows.Forms.DialogResult.Cancel ? TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK : TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Preklicano)
                };
                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Only an explicit OK leads to signing. The same string that was visualised is
                    // passed on, and ihIdentifikacija goes to PodpisNapotnice, which refuses a
                    // null value.
                    podpisOdgovor = PodpisNapotnice(napotnica, ihIdentifikacija);
                }
                else
                {
                    podpisOdgovor.SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Opis = "Podpis je preklican.",
                            Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Opozorilo,
                            Sifra = "SignatureCanceled"
                        }
                    };
                }
                return podpisOdgovor;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc.Message);
                // Stops and zeroes the stopwatch, which may still be running if the failure
                // happened before it was stopped.
                if (TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.CasovnaDiagnostika)
                {
                    this.stopwatch.Reset();
                }
                return new TALRITIX.eHealth.IK.Model.PodpisOdgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                    {
                        new TALRITIX.eHealth.IK.Model.Sporocilo
                        {
                            Opis = exc.Message,
                            Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka
                        }
                    }
                };
            }
        }
        /// <summary>
        /// Vizualizacija in podpis novega dokumenta napotnice
        /// </summary>
        /// <param name="napotnica">Kanonična oblika napotnice, iz katere se sestavi vizualizacija za prikaz in podpis</param>
        /// <param name="ihIdentifikacija">Identifikacija dokumenta v IH.</param>
        /// <returns>Vrne rezultat izvršitve operacije - OK, Napaka, Preklicano, ter vsa sporočila.</returns>
        public TALRITIX.eHealth.IK.Model.PodpisOdgovor VizualizacijaInPodpisNapotnice(string napotnica, TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija)
        {
             // Fixes the operation to Oddaja. OddajDokument calls this with the XML returned by
             // the service and the XDS unique id as EnolicniId.
             return VizualizacijaInPodpisNapotnice(napotnica, ihIdentifikacija, TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Oddaja);
        }
        public TALRITIX.eHealth.IK.Model.PodpisOdgovor VizualizacijaInPodpisPopravkaNapotnice(string napotnica, TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija)
        {
            // Used by both update helpers: V1 passes the locally built XML, V2 the XML returned by
            // the service.
            return VizualizacijaInPodpisNapotnice(napotnica, ihIdentifikacija, TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Popravek);
        }
        public TALRITIX.eHealth.IK.Model.PodpisOdgovor VizualizacijaInPodpisRazveljavitveNapotnice(string napotnica, TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija)
        {
            // Used by RazveljaviDokumentV2 with the cancellation XML returned by the service.
            return VizualizacijaInPodpisNapotnice(napotnica, ihIdentifikacija, TALRITIX.eHealth.IK.Model.Napotnice.OperacijeNapotnica.Razveljavitev);
        }
        /// <summary>
        /// Verification if signature is valid for specified document
        /// </summary>
        /// <param name="dokument">XML string containing document</param>
        /// <param name="podpis">Digital signature in XML form, in which the signature is embedded</param>
        /// <param name="prikaz">Show signature verification dialog</param>
        /// <returns>Vrne rezultat verifikacije veljavnosti digitalnega podpisa pri dokumentu</returns>
        public TALRITIX.eHealth.IK.Model.Odgovor PreveriPodpisDokumenta(string dokument, string podpis, bool prikaz)
        {
            Log.Debug("Document: " + dokument);
            Log.Debug("Signature: " + podpis);
            // With prikaz, the signature is shown in the verification dialog, and the result is
            // true once the dialog could be shown. Without prikaz, PreveriPodpisNapotnice decides
            // the result. In both cases a false result becomes Napaka with SignatureMismatch in
            // onComplete.
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<Model.Odgovor>(
                akcija: () =>
                {
                    if (prikaz)
                    {
                        // Napotnica se prikaže s svojo predlogo, kot jo prikaže VizualizacijaNapotnice.
                        if (!LociVgrajenPodpis(ref dokument, ref podpis))
                        {
                            return false;
                        }
                        // The visualisation is built from the stripped document. A failed
                        // visualisation is raised with its own message and code, which the wrapper
                        // then handles.
                        var vizualizacija = this.VizualizacijaNapotnice(dokument);
                        if (vizualizacija.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(vizualizacija.GetSporocilo(), vizualizacija.GetSporociloCode(), null);
                        }
                        var signatureForm = new TALRITIX.eHealth.IK.DigSig.SignatureForm();
                        signatureForm.Initialize(dokument, podpis, vizualizacija.Vizualizacija,
                            Model.Application.ENarocanje);
                        // The dialog result is not used: once the dialog has been shown, the
                        // operation reports success.
                        signatureForm.ShowDialog();
                    }
                    else
                    {
                       // Passing null as the certificate makes the check use the certificate
                       // carried inside the signature itself.
                       return PreveriPodpisNapotnice(dokument, podpis, null);
                    }
                    return true;
                },
                onComplete: (result, odg) =>
                {
                    // The action always returns a bool, so this cast holds; false maps to Napaka
                    // with the SignatureMismatch code.
                    if (!((bool) result))
                    {
                        odg.Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka;
                        odg.SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                        {
                            new TALRITIX.eHealth.IK.Model.Sporocilo()
                            {
                                Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                                Opis = "Digitalni podpis ni veljaven.",
                                Sifra = "SignatureMismatch"
                            }
                        };
                    }
                }
            );
        }
        public TALRITIX.eHealth.IK.Model.Odgovor PreveriPodpisDokumenta(string dokumentId, TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, bool prikaz)
        {
            // The precondition requires the ISKANJE_RECEPTA grant and can re-login an expired
            // session through SecurityPrecondition.
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<Model.Odgovor>(
                akcija: () =>
                {
                    // The referral is fetched with its signature included, so the nested
                    // verification below can separate the embedded signature from it.
                    var docXml = this.VrniDokument(tipDokumenta, dokumentId, true);
                    if (docXml == null || string.IsNullOrEmpty(docXml))
                    {
                        // A missing or empty document is raised with the requested id as the
                        // second SplosnaIzjema argument.
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Dokument ne obstaja.", dokumentId);
                    }

                    return docXml;
                },
                onComplete: (result, odg) =>
                {
                    // Verification runs only after a successful fetch. Its status and messages
                    // replace the fetch answer, so the caller sees the signature result rather
                    // than the fetch result.
                    if (odg.Status == TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                    {
                        TALRITIX.eHealth.IK.Model.Odgovor digSigResult = this.PreveriPodpisDokumenta(result.ToString(), null, prikaz);
                        odg.Status = digSigResult.Status;
                        odg.SeznamSporocil = digSigResult.SeznamSporocil;
                    }
                },
                preCondition: () => { this.SecurityPrecondition(TALRITIX.eHealth.IK.VarnostnaShema.VSPraviceEnum.ISKANJE_RECEPTA.ToString()); }
            );
        }
        public bool Ping()
        {
            // Answers locally without any remote call, so it only shows that the object can be
            // reached.
            return true;
        }
        public TALRITIX.eHealth.IK.Model.Odgovor PingENAR()
        {
            Log.Info("Entering method...");
            // PingTest is called with 1 and an empty string. A null response counts as a failed
            // ping even when no exception is thrown.
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<Model.Odgovor>(
                akcija: () => { return cosServiceAdapter.PingTest(1, string.Empty); },
                onComplete: (queryResponse, odg) =>
                {
                    if (queryResponse == null)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Strežnik ni vrnil ustreznega odgovora.");
                    }
                }
            );
        }
        public TALRITIX.eHealth.IK.Model.Odgovor PingVS()
        {
            Log.Info("Entering method...");
            // Same pattern as PingENAR, aimed at the security scheme's server.
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<Model.Odgovor>(
                akcija: () => { return this.varnostnaShema.Ping(); },
                onComplete: (queryResponse, odg) =>
                {
                    if (queryResponse == null)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Strežnik ni vrnil ustreznega odgovora.");
                    }
                }
            );
        }
        public string Echo(string echo)
        {
            // The echoed text is logged and returned unchanged.
            Log.Info(new object[] { echo });
            return echo;
        }
        public TALRITIX.eHealth.IK.Model.Odgovor PingIKServer()
        {
            // Two conditions must hold: remote work enabled in configuration, and the process
            // running in a remote session. Otherwise Napaka is returned without contacting
            // IKServer.
            if (!TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.OmogociOddaljenoDelo || !TALRITIX.eHealth.IK.IKServer.OperationsHelper.RunningRemote())
            {
                return new TALRITIX.eHealth.IK.Model.Odgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[] { new TALRITIX.eHealth.IK.Model.Sporocilo { Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka, Opis = "Oddaljeno delo ni omogočeno!" } }
                };
            }
            else
            {
                TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
                return operationsProxy.pingIKServer();
            }
        }
        // XML metode.
        public string PreveriSmerniceZaStoritevXML(string sifraStoritve)
        {
            // This pattern is shared by every XML-suffixed method below: deserialize any XML
            // arguments, call the typed method, serialize its answer. Any exception, including a
            // malformed XML argument, is logged and rethrown as a new SplosnaIzjema carrying only
            // the message, so the original exception type and stack trace do not reach the caller.
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PreveriSmerniceZaStoritev(sifraStoritve));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string OddajNapotnicoXML(string napotnicaXML, string podpis, string razlogZaDuplikat, string smernicaID, string adminSestraBPI, string papirniIdNapotnice)
        {
            try
            {
                // The referral XML is first turned into the Napotnica model. OddajNapotnico then
                // builds its own openEHR XML from that model, so the caller's XML text is not what
                // gets sent.
                var napotnica = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<Model.Napotnice.Dokumenti.Napotnica>(napotnicaXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.OddajNapotnico(napotnica, podpis, razlogZaDuplikat, smernicaID, adminSestraBPI, papirniIdNapotnice));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PopraviNapotnicoXML(string napotnicaXML, string razlog, string podpis, string adminSestraBPI, string smerniceId, string razlogZaDuplikat, string papirniIdNapotnice)
        {
            try
            {
                // As with submission, the update rebuilds its XML from the deserialized model, and
                // the version switch in PopraviNapotnico still applies.
                var napotnica = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<Model.Napotnice.Dokumenti.Napotnica>(napotnicaXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PopraviNapotnico(napotnica, razlog, podpis, adminSestraBPI, smerniceId, razlogZaDuplikat, papirniIdNapotnice));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviNapotnicoXML(string napotnicaXML, string razveljavitelj, string podpis)
        {
            try
            {
                var napotnica = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<Model.Napotnice.Dokumenti.Napotnica>(napotnicaXML);
                // Goes through the V1-only RazveljaviNapotnico, so on V2 this returns a
                // COS_GeneralError answer serialized as XML rather than throwing.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviNapotnico(napotnica, razveljavitelj, podpis));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviNapotnicoV2XML(string napotnicaXML, string razveljavitelj, string podpis)
        {
            try
            {
                var napotnica = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<Model.Napotnice.Dokumenti.Napotnica>(napotnicaXML);
                // The V2 cancellation reads its reason code and description from the deserialized
                // referral, so those fields must be present in napotnicaXML.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviNapotnicoV2(napotnica, razveljavitelj, podpis));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string LoginXML(string b64EncodedCertPublicKey, string virCertifikata, string institucija)
        {
            try
            {
                // An unknown or empty certificate source name falls back to WindowsStore. The
                // institution is expected as serialized Institucija XML.
                var e_virCertifikata = ToEnum<TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata>(virCertifikata, TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata.WindowsStore);
                var e_institucija = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.EHealthBase.Institucija>(institucija);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.Login(b64EncodedCertPublicKey, e_virCertifikata, e_institucija));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniStatusPrijaveXML()
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniStatusPrijave());
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string LogoutXML()
        {
            try
            {
                // Serializes the Logout answer, whatever its status; only exceptions turn into
                // SplosnaIzjema.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.Logout());
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string KonfigurirajOkoljeXML(string okolje)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.KonfigurirajOkolje(okolje));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string KonfigurirajXML(string konfiguracija)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.Konfiguriraj(konfiguracija));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VizualizacijaInPodpisNapotniceXML(string napotnicaXML, string ihIdentifikacijaXML)
        {
            try
            {
                // Only ihIdentifikacijaXML is deserialized. The referral text is passed on as it
                // is, because the visualise-and-sign path works on the openEHR string itself.
                var e_ihIdentifikacija = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija>(ihIdentifikacijaXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VizualizacijaInPodpisNapotnice(napotnicaXML, e_ihIdentifikacija));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VizualizacijaInPodpisPopravkaNapotniceXML(string napotnicaXML, string ihIdentifikacijaXML)
        {
            try
            {
                var e_ihIdentifikacija = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija>(ihIdentifikacijaXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VizualizacijaInPodpisPopravkaNapotnice(napotnicaXML, e_ihIdentifikacija));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VizualizacijaInPodpisRazveljavitveNapotniceXML(string napotnicaXML, string ihIdentifikacijaXML)
        {
            try
            {
                var e_ihIdentifikacija = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija>(ihIdentifikacijaXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VizualizacijaInPodpisRazveljavitveNapotnice(napotnicaXML, e_ihIdentifikacija));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VizualizacijaNapotniceXML(string napotnicaXML)
        {
            try
            {
                // The visualisation methods take the openEHR string directly, so there is nothing
                // to deserialize here.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VizualizacijaNapotnice(napotnicaXML));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VizualizacijaPopravkaNapotniceXML(string napotnicaXML)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VizualizacijaPopravkaNapotnice(napotnicaXML));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VizualizacijaRazveljavitveNapotniceXML(string napotnicaXML)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VizualizacijaRazveljavitveNapotnice(napotnicaXML));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniNapotnicoXML(string napotnicaId, bool vrniPodpis)
        {
            try
            {
                // The vrniPodpis flag is forwarded unchanged to VrniNapotnico.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniNapotnico(napotnicaId, vrniPodpis));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniRezerviranTerminXML(string idTermina)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniRezerviranTermin(idTermina));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniRezerviraneTerminePacientaXML(string pacientZZZSId, string sifraStoritve, bool vrniSprejeteTermine)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniRezerviraneTerminePacienta(pacientZZZSId, sifraStoritve, vrniSprejeteTermine));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniSeznamNapotnicXML(string pacientId, string zdravnikId, System.DateTime datumOd, bool datumOdIzbran, System.DateTime datumDo, bool datumDoIzbran, TALRITIX.eHealth.IK.Model.Enum.S26StatusNapotnice[] statusi)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniSeznamNapotnic(pacientId, zdravnikId, datumOd, datumOdIzbran, datumDo, datumDoIzbran, statusi));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniProsteBlokTermineXML(TALRITIX.eHealth.IK.Model.Enum.S34Regija regija, string sifraStoritve, TALRITIX.eHealth.IK.Model.Enum.S22StopnjaNujnosti stopnjaNujnosti)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniProsteBlokTermine(regija, sifraStoritve, stopnjaNujnosti));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PriklicTerminaXML(string sifraInstitucije, string sifraStoritve, string idNapotnice, TALRITIX.eHealth.IK.Model.Enum.S22StopnjaNujnosti nujnost, System.DateTime zacetniDatum, string pacientXML, string diagnoza, string cas, string zaNavedenimCasomXML)
        {
            try
            {
                var e_pacient = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.EHealthBase.Pacient>(pacientXML);
                // zaNavedenimCasomXML must be a serialized NullableBoolean; PriklicTermina turns a
                // null wrapper into a null flag.
                var e_zaNavedenimCasom = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.EHealthBase.NullableBoolean>(zaNavedenimCasomXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PriklicTermina(sifraInstitucije, sifraStoritve, idNapotnice, nujnost, zacetniDatum, e_pacient, diagnoza, cas, e_zaNavedenimCasom));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RezervirajTerminXML(string prostiTerminXML, string pacientXML, string idNapotnice, string diagnoza, bool kontrolniPregled, bool zahtevaPacienta, bool medicinskoPogojeno, System.DateTime datumRezervacije)
        {
            try
            {
                // The V1 XML variant keeps plain bool flags, so the 0/1 and 0/4 enum mapping
                // happens in RezervirajTermin.
                var l_prostiTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.ProstiTermin>(prostiTerminXML);
                var l_pacientXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.EHealthBase.Pacient>(pacientXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RezervirajTermin(l_prostiTerminXML, l_pacientXML, idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta, medicinskoPogojeno, datumRezervacije));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RezervirajTerminV2XML(string prostiTerminXML, string pacientXML, string idNapotnice, string diagnoza, bool kontrolniPregled, string zahtevaPacienta, string medicinskoPogojeno, System.DateTime datumRezervacije, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini)
        {
            try
            {
                var l_prostiTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.ProstiTermin>(prostiTerminXML);
                var l_pacientXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.EHealthBase.Pacient>(pacientXML);

                // The V2 XML variant takes enum member names as strings. An empty or unknown name
                // becomes NiDoloceno through ToEnum instead of failing.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RezervirajTerminV2(l_prostiTerminXML,
                                                                                                                l_pacientXML,
                                                                                                                idNapotnice,
                                                                                                                diagnoza,
                                                                                                                kontrolniPregled,
                                                                                                                ToEnum(zahtevaPacienta, TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta.NiDoloceno),
                                                                                                                ToEnum(medicinskoPogojeno, TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno.NiDoloceno),
                                                                                                                datumRezervacije,
                                                                                                                zeliDolocenegaZdravnika,
                                                                                                                seznanjenOstaliTermini));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviTerminXML(string rezerviranTerminXML, string razlogPreklica)
        {
            try
            {
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);
                // Goes through the V1-only RazveljaviTermin, so on V2 the answer is a serialized
                // COS_GeneralError.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviTermin(l_rezerviranTerminXML, razlogPreklica));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviTerminV2XML(string rezerviranTerminXML, string razlogSifra, string razlogOpis)
        {
            try
            {
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);

                // The reason code string is parsed by member name; an unrecognised name sends
                // NiDoloceno.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviTerminV2(l_rezerviranTerminXML,
                                                                                                                ToEnum(razlogSifra, TALRITIX.eHealth.IK.Model.Enum.S37RazlogRazveljavitveNarocila.NiDoloceno),
                                                                                                                razlogOpis));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string UstvariObiskNaNapotniciXML(string rezerviranTerminXML, string idNapotnice, string diagnoza, bool kontrolniPregled, bool zahtevaPacienta, bool medicinskoPogojeno)
        {
            try
            {
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.UstvariObiskNaNapotnici(l_rezerviranTerminXML, idNapotnice, diagnoza, kontrolniPregled, zahtevaPacienta, medicinskoPogojeno));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string UstvariObiskNaNapotniciV2XML(string rezerviranTerminXML, string idNapotnice, string diagnoza, bool kontrolniPregled, string zahtevaPacienta, string medicinskoPogojeno, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini, string terminPoPotekuZakonskihRokovXML)
        {
            try
            {
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);
                // terminPoPotekuZakonskihRokovXML is read as a NullableBoolean, which
                // UstvariObiskNaNapotniciV2 turns into a bool?.
                var l_terminPoPotekuZakonskihRokov = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.EHealthBase.NullableBoolean>(terminPoPotekuZakonskihRokovXML);

                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.UstvariObiskNaNapotniciV2(   l_rezerviranTerminXML,
                                                                                                                            idNapotnice,
                                                                                                                            diagnoza,
                                                                                                                            kontrolniPregled,
                                                                                                                            ToEnum(zahtevaPacienta, TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta.NiDoloceno),
                                                                                                                            ToEnum(medicinskoPogojeno, TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno.NiDoloceno),
                                                                                                                            zeliDolocenegaZdravnika,
                                                                                                                            seznanjenOstaliTermini,
                                                                                                                            l_terminPoPotekuZakonskihRokov));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PrestaviTerminXML(string rezerviranTerminXML, System.DateTime novDatum, string tipTermina)
        {
            try
            {
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PrestaviTermin(l_rezerviranTerminXML, novDatum, tipTermina));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PrestaviTerminV2XML(string rezerviranTerminXML, string novRezerviranTerminXML, string zahtevaPacienta, string medicinskoPogojeno)
        {
            try
            {
                // The current and the new booking are each deserialized from their own XML before
                // the move is requested.
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);
                var l_novRezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(novRezerviranTerminXML);

                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PrestaviTerminV2(l_rezerviranTerminXML,
                                                                                                            l_novRezerviranTerminXML,
                                                                                                            ToEnum(zahtevaPacienta, TALRITIX.eHealth.IK.Model.Enum.S38ZeljePacienta.NiDoloceno),
                                                                                                            ToEnum(medicinskoPogojeno, TALRITIX.eHealth.IK.Model.Enum.S39MedicinskoPogojeno.NiDoloceno)));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviObiskNaNapotniciXML(string rezerviranTerminXML, string idNapotnice, string razveljavitelj)
        {
            try
            {
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviObiskNaNapotnici(l_rezerviranTerminXML, idNapotnice, razveljavitelj));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviObiskNaNapotniciV2XML(string rezerviranTerminXML, string idNapotnice, string razveljavitelj, string razlogSifra, string razlogOpis)
        {
            try
            {
                var l_rezerviranTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.RezerviranTermin>(rezerviranTerminXML);

                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviObiskNaNapotniciV2(l_rezerviranTerminXML,
                                                                                            idNapotnice,
                                                                                            razveljavitelj,
                                                                                            ToEnum(razlogSifra, TALRITIX.eHealth.IK.Model.Enum.S37RazlogRazveljavitveNarocila.NiDoloceno),
                                                                                            razlogOpis));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string NapotnicaPorabljenaXML(string idNapotnice, string zdravnikIzvajalecId, System.DateTime datumIzvedbe, string sifraStoritve, System.DateTime datumNaslKontrolnegaPregleda, bool datumNaslKontrolnegaPregledaDolocen, bool brezNaslKontrolnegaPregleda, bool zacetekZdravljenja)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.NapotnicaPorabljena(idNapotnice, zdravnikIzvajalecId, datumIzvedbe, sifraStoritve, datumNaslKontrolnegaPregleda, datumNaslKontrolnegaPregledaDolocen, brezNaslKontrolnegaPregleda, zacetekZdravljenja));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviPoraboNapotniceXML(string idNapotnice, string razveljavitelj)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviPoraboNapotnice(idNapotnice, razveljavitelj));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string SprejemPacientaNaNapotnicoXML(string idNapotnice, string izvajalecXML, System.DateTime datumSprejema)
        {
            try
            {
                var l_izvajalecXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.Izvajalec>(izvajalecXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.SprejemPacientaNaNapotnico(idNapotnice, l_izvajalecXML, datumSprejema));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string RazveljaviSprejemPacientaNaNapotnicoXML(string idNapotnice, string razveljavitelj)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.RazveljaviSprejemPacientaNaNapotnico(idNapotnice, razveljavitelj));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string OddajPrilogoNapotniceXML(string idNapotnice, byte[] priloga, System.DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov)
        {
            try
            {
                // The binary attachment stays a byte array; only the answer is serialized.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.OddajPrilogoNapotnice(idNapotnice, priloga, datumNastanka, metadataClassCode, metadataTypeCode, naslov));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PopraviPrilogoNapotniceXML(string idNapotnice, byte[] priloga, System.DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov, string ihIdentifikacijaXML, string razlogZaSpremembo)
        {
            try
            {
                var l_ihIdentifikacijaXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija>(ihIdentifikacijaXML);
                // The existing attachment is identified by a deserialized IHIdentifikacija, while
                // the new content arrives as bytes.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PopraviPrilogoNapotnice(idNapotnice, priloga, datumNastanka, metadataClassCode, metadataTypeCode, naslov, l_ihIdentifikacijaXML, razlogZaSpremembo));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string BrisiPrilogoNapotniceXML(string idNapotnice, string ihIdentifikacijaXML, string razlogZaBrisanje)
        {
            try
            {
                var l_ihIdentifikacijaInitial = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija>(ihIdentifikacijaXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.BrisiPrilogoNapotnice(idNapotnice, l_ihIdentifikacijaInitial, razlogZaBrisanje));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniPrilogoNapotniceXML(string ihIdentifikacijaXML, string idNapotnice)
        {
            try
            {
                var l_ihIdentifikacijaXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija>(ihIdentifikacijaXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniPrilogoNapotnice(l_ihIdentifikacijaXML, idNapotnice));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniVsePrilogeNapotniceXML(string idNapotnice)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniVsePrilogeNapotnice(idNapotnice));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PreveriPodpisDokumentaXML(string dokument, string podpis, bool prikaz)
        {
            try
            {
                // The XML overloads keep the same split as the typed ones: this one checks
                // supplied text, the next one fetches the referral by id.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PreveriPodpisDokumenta(dokument, podpis, prikaz));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PreveriPodpisDokumentaXML(string dokumentId, TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, bool prikaz)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PreveriPodpisDokumenta(dokumentId, tipDokumenta, prikaz));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string IzbiraCertifikataXML()
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.IzbiraCertifikata());
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniUrlZaOddajoVlogeXML(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniUrlZaOddajoVloge(zdravstveniDelavecBPI, institucijaBPI, email, tel, emso));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string VrniNapotnicoPdfXML(string napotnicaId, string pacientZZZSId)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.VrniNapotnicoPdf(napotnicaId, pacientZZZSId));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PopraviVeljavnostNapotniceXML(string napotnicaId, string pacientZZZSId, int veljavnost)
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PopraviVeljavnostNapotnice(napotnicaId, pacientZZZSId, veljavnost));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PingENARXML()
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PingENAR());
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PingVSXML()
        {
            try
            {
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PingVS());
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string PingIKServerXML()
        {
            try
            {
                // PingIKServer returns an answer even when remote work is disabled, so this
                // wrapper throws only for failures inside the proxy call or during serialization.
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.PingIKServer());
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string OddajCezmejniTerminXML(string cezmejniTerminXML)
        {
            try
            {
                var l_cezmejniTerminXML = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<TALRITIX.eHealth.IK.Model.Napotnice.CezmejniTermin>(cezmejniTerminXML);
                return TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(this.OddajCezmejniTermin(l_cezmejniTerminXML));
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(e.Message);
            }
        }
        public string ToOpenEHRString(TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase doc, bool stornacija = false)
        {
            // Dispatches on TipDokumenta: only Napotnica is supported, and any other type throws a
            // plain Exception. Calls made with a variable typed as EHealthDocumentBase, as in the
            // document helpers, go through here; calls with a Napotnica variable bind straight to
            // the overload below.
            if (doc.TipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica)
            {
                // If TipDokumenta says Napotnica but the object is another subtype, this cast
                // throws InvalidCastException.
                return ToOpenEHRString((TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica)doc, stornacija);
            }
            else
            {
                throw new System.Exception("Neznan tip dokumenta.");
            }
        }
        public string ToOpenEHRString(TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica napotnica, bool stornacija = false)
        {
            Log.Info("Entering method...");
            // A new creator is made for each call. CRLF pairs are replaced by LF, so "a\r\nb"
            // becomes "a\nb" and the returned text has LF line endings only. stornacija true
            // produces the cancellation form used by RazveljaviDokumentV2.
            return TALRITIX.eHealth.IK.Documents.DocumentFactoryNapotnice.CreateCreator().GetXml(napotnica, stornacija).Replace("\r\n", "\n");
        }
        public byte[] GetClientCertificate()
        {
            // Returns the DER bytes of the session certificate; if the security scheme returns
            // null, the RawData access throws.
            var clientCertificate = this.varnostnaShema.GetClientCertificate();
            return clientCertificate.RawData;
        }
        internal TALRITIX.eHealth.IK.Model.PodpisOdgovor PodpisNapotnice(TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica napotnica)
        {
            // Builds the openEHR XML from the model and signs it with the model's own
            // IHEnolicnaIdentifikacija.
            string document = ToOpenEHRString(napotnica);
            return PodpisNapotnice(document, napotnica.IHEnolicnaIdentifikacija);
        }
        internal TALRITIX.eHealth.IK.Model.PodpisOdgovor PodpisNapotnice(string document, TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija ihIdentifikacija)
        {
            return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<TALRITIX.eHealth.IK.Model.PodpisOdgovor>(
                akcija: () =>
                {
                    // A null identification is refused before the XML is parsed, with
                    // ENarocanjeIzjema rather than SplosnaIzjema.
                    if (ihIdentifikacija == null)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.ENarocanjeIzjema("Za dokument, ki ga podpisujete, je potrebno podati njegovo identifikacijo v IH.");
                    }
                    var doc = new System.Xml.XmlDocument();
                    // XmlResolver null stops the parser from fetching external resources such as
                    // DTDs or entities while loading caller-supplied XML.
                    doc.XmlResolver = null;
                    doc.LoadXml(document);
                    var xmlnsManager = new System.Xml.XmlNamespaceManager(doc.NameTable);
                    // The XPath needs both prefixes: r for the referral template elements and oe
                    // for the openEHR value element holding the referral identifier.
                    xmlnsManager.AddNamespace("oe", "http://schemas.openehr.org/v1");
                    xmlnsManager.AddNamespace("r", "http://schemas.oceanehr.com/templates");
                    var id_ehr = doc.SelectSingleNode("r:Referral_document/r:context/r:Specific_details/r:referral_unique_identifier/r:value/oe:value", xmlnsManager);
                    // A document whose referral unique identifier is missing or empty is not sent
                    // for signing; "Napotnica ni pripravljena za podpis." is raised instead.
                    if (id_ehr == null || string.IsNullOrEmpty(id_ehr.InnerText))
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Napotnica ni pripravljena za podpis.");
                    }
                    return TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter).PodpisNapotnice(document, ihIdentifikacija);
                },
                onComplete: (result, odg) =>
                {
                    // The four fields are copied one by one into the wrapper's answer. A null
                    // result leaves the answer as the wrapper built it.
                    if (result != null)
                    {
                        odg.Dokument = (result as TALRITIX.eHealth.IK.Model.PodpisOdgovor).Dokument;
                        odg.Podpis = (result as TALRITIX.eHealth.IK.Model.PodpisOdgovor).Podpis;
                        odg.Status = (result as TALRITIX.eHealth.IK.Model.PodpisOdgovor).Status;
                        odg.SeznamSporocil = (result as TALRITIX.eHealth.IK.Model.PodpisOdgovor).SeznamSporocil;
                    }
                }
            );
        }
        private static System.Security.Cryptography.Xml.XmlDsigXsltTransform CreateXsltTransform(string xsl)
        {
            System.Xml.XmlDocument xslDoc = new System.Xml.XmlDocument();
            xslDoc.XmlResolver = null;
            xslDoc.LoadXml(xsl);
            System.Security.Cryptography.Xml.XmlDsigXsltTransform transform = new System.Security.Cryptography.Xml.XmlDsigXsltTransform();
            transform.LoadInnerXml(xslDoc.ChildNodes);
            return transform;
        }
        /// <summary>
        /// Runs on every configuration change raised by the static IKConfig event. It forwards the
        /// whole configuration, serialized to XML, only when remote work is enabled in that
        /// configuration and the process runs remotely. The proxy is built with a null scheme and
        /// adapter for this Configure call alone. Failures are logged with message and stack trace,
        /// then rethrown to whoever raised the event.
        /// </summary>
        private static void IKConfig_OnConfigurationChanged(TALRITIX.eHealth.IK.Konfiguracija.Konfiguracija konfiguracija)
        {
            if (konfiguracija.OmogociOddaljenoDelo && TALRITIX.eHealth.IK.IKServer.OperationsHelper.RunningRemote())
            {
                try
                {
                    TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(null, null).Configure(TALRITIX.eHealth.IK.Helpers.SerializationHelper.Serialize(konfiguracija));
                }
                catch (System.Exception exception)
                {
                    Log.Error("Error while sending configuration data to IKServer.");
                    Log.Error(exception.Message);
                    Log.Error(exception.StackTrace);
                    throw;
                }
            }
        }
        private static void PrepareDocument(TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument, TALRITIX.eHealth.IK.Model.EHealthBase.Institucija institucija, string uporabnikIdBPI)
        {
            if (dokument == null || dokument.TipDokumenta != TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica || !(dokument is TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica)) return;

            var napotnica = dokument as TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica;

            if (((napotnica).Napotovalec.Zdravnik != null) && string.IsNullOrEmpty((napotnica).Napotovalec.Zdravnik.IdBPI) && !string.IsNullOrEmpty(uporabnikIdBPI))
            {
                (napotnica).Napotovalec.Zdravnik.IdBPI = uporabnikIdBPI;
            }
        }
        /// <summary>
        /// Accepts only an object that both reports TipDokumenta Napotnica and is a Napotnica;
        /// anything else throws a plain Exception. razveljavitev is true on the cancellation paths
        /// and false on create and update. sestraAdministrator comes from IsSestraAdministrator on
        /// the security scheme.
        /// </summary>
        private static void ValidateDocument(TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument, TALRITIX.eHealth.IK.Model.EHealthBase.Institucija institucija, string uporabnikIdBPI, bool razveljavitev, bool sestraAdministrator, TALRITIX.eHealth.IK.VarnostnaShema.IVarnostnaShema varnostnaShema)
        {
            if (dokument.TipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica && dokument is TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica)
            {
                TALRITIX.eHealth.IK.Validation.NapotnicaValidator.Validate(dokument as TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica, institucija, uporabnikIdBPI, razveljavitev, sestraAdministrator, varnostnaShema);
            }
            else
            {
                throw new System.Exception("Document validation failed: invalid document type.");
            }
        }
        /// <summary>
        /// Preveri podpis napotnice, kot ga naredi PodpisNapotnice (XAdES s povzetkom dokumenta v manifestu). Brez podanega
        /// podpisa preveri podpis, ki ga COS vrne vgrajenega v dokument.
        /// </summary>
        private static bool PreveriPodpisNapotnice(string dokument, string podpis, System.Security.Cryptography.X509Certificates.X509Certificate2 potrdilo)
        {
            // Any embedded signature is separated first. When there is none, the check returns
            // false rather than throwing.
            if (!LociVgrajenPodpis(ref dokument, ref podpis))
            {
                return false;
            }
            var podpisXml = new System.Xml.XmlDocument { XmlResolver = null };
            // The signature is loaded with XmlResolver null. Its root element is verified against
            // dokument as the signed content, using the given certificate or, when none is given,
            // the certificate read from the signature.
            podpisXml.LoadXml(podpis);
            return TALRITIX.eHealth.IK.VarnostnaShema.SignatureVerification.VerifyXmlSignature(podpisXml.DocumentElement,
                potrdilo ?? TALRITIX.eHealth.IK.Helpers.DigSigHelper.GetCertificateFromSignature(podpis), null, dokument);
        }
        /// <summary>
        /// Brez podanega podpisa vzame podpis, ki ga COS vrne vgrajenega v dokument (zadnji element), iz dokumenta; false,
        /// kadar ga ni.
        /// </summary>
        private static bool LociVgrajenPodpis(ref string dokument, ref string podpis)
        {
            // A supplied signature takes precedence, and both strings are left untouched.
            if (podpis != null)
            {
                return true;
            }
            // PreserveWhitespace keeps the remaining document text as it was, apart from the
            // removed element. A signature digest depends on exact content, so a reserialized
            // dokument that had lost whitespace could no longer match what was signed.
            var xml = new System.Xml.XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            xml.LoadXml(dokument);
            // Only the very last child node is inspected. If it is whitespace or a comment rather
            // than an element, the cast yields null and the method returns false, even when a
            // Signature element sits just before it. The element must be named Signature in the
            // XMLDSig namespace.
            var vgrajen = xml.DocumentElement.LastChild as System.Xml.XmlElement;
            if (vgrajen == null || vgrajen.LocalName != "Signature" || vgrajen.NamespaceURI != System.Security.Cryptography.Xml.SignedXml.XmlDsigNamespaceUrl)
            {
                return false;
            }
            // After removal, both ref arguments are rewritten: podpis gets the Signature element's
            // XML, and dokument gets the remaining document. Example: a root with children b and
            // Signature ends as a root with only b.
            xml.DocumentElement.RemoveChild(vgrajen);
            podpis = vgrajen.OuterXml;
            dokument = xml.OuterXml;
            return true;
        }
        /// <summary>
        /// V1 update of a referral. The precondition checks the ODDAJA_RECEPTA grant, validates the
        /// referral as a non-cancellation and fills a missing doctor name. The action sends the
        /// locally built XML with updateReferralOperation, reads the XDS handles, obtains or
        /// verifies a signature and submits it; each non-OK step is raised as SplosnaIzjema with
        /// the referral id.
        /// </summary>
        private TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor PopraviDokument(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument, string podpis, string adminSestraBPI, string smerniceId, string razlogZaDuplikat, string papirniIdNapotnice, string razlog)
        {
            // The proxy is built once and reused by both remote calls inside the action.
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            // dokumentXML and podpis are captured by the lambdas: the action assigns them and
            // onComplete reads them, so the answer carries the XML and signature that were
            // actually used.
            string dokumentXML = null;
            if (tipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica)
            {
                return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor>(
                akcija: () =>
                {
                    dokumentXML = this.ToOpenEHRString(dokument);
                    // For AdminNurseIdentifier, an empty adminSestraBPI together with a paper
                    // referral id sends the security scheme's VS id. In every other case
                    // adminSestraBPI is sent as given, so an empty BPI with an empty paper id
                    // sends the empty value.
                    var popraviNapotnicoRequest = new UpdateReferralRequest()
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        UpdateReason = razlog,
                        AdminNurseIdentifier = string.IsNullOrEmpty(adminSestraBPI) && !string.IsNullOrEmpty(papirniIdNapotnice) ? this.varnostnaShema.VrniVSId() : adminSestraBPI,
                        GuidelineIdentifier = smerniceId,
                        ReasonForDuplicateProcedure = razlogZaDuplikat,
                        PaperReferralIdentifier = papirniIdNapotnice,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };
                    // Update comes first and signing second, because the XDS handles needed by the
                    // signing request come from the update response.
                    var odg = operationsProxy.updateReferralOperation(popraviNapotnicoRequest, dokumentXML);
                    if (odg.Status != Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odg.GetSporocilo(), odg.GetSporociloCode(), dokument.Id);
                    }
                    var res = odg.result;
                    var updateReferralResponse = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<UpdateReferralResponse>(res);
                    // Without a supplied signature, the user signs interactively: the locally
                    // built XML is shown, with the XDS unique id as EnolicniId. A cancelled dialog
                    // gives a non-OK status and raises an error before signReferralOperation is
                    // called.
                    if (string.IsNullOrEmpty(podpis))
                    {
                        var odgSignature = this.VizualizacijaInPodpisPopravkaNapotnice(dokumentXML, new TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija
                        {
                            EnolicniId = updateReferralResponse.XdsDocumentHandleUniqueId
                        });
                        if (odgSignature.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odgSignature.GetSporocilo(), odgSignature.GetSporociloCode(), dokument.Id);
                        }
                        podpis = odgSignature.Podpis;
                        Log.Debug("Document signature: " + podpis);
                    }
                    else
                    {
                        Log.Debug("Received digital signature document: " + podpis);

                        // A supplied signature is checked against the locally built XML and the
                        // session certificate; a failed check stops the operation before
                        // signReferralOperation.
                        if (!PreveriPodpisNapotnice(dokumentXML, podpis, this.varnostnaShema.GetClientCertificate()))
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                        }
                    }
                    // The signing request repeats the institution index, identifies the stored
                    // document by all three XDS handles from the update response, and takes
                    // PatientKZZIdentifier from the referral's patient.
                    var signDocRequest = new SignDocumentRequest()
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        PatientKZZIdentifier = ((dokument as TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica).Pacient.ZZZSId),
                        XdsDocumentHandleId = updateReferralResponse.XdsDocumentHandleId,
                        XdsDocumentHandleUniqueId = updateReferralResponse.XdsDocumentHandleUniqueId,
                        XdsDocumentHandleRepositoryUniqueId = updateReferralResponse.XdsDocumentHandleRepositoryUniqueId,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };
                    var signDocResponse = operationsProxy.signReferralOperation(signDocRequest, podpis);
                    if (signDocResponse.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(signDocResponse.GetSporocilo(), signDocResponse.GetSporociloCode(), dokument.Id);
                    }
                    // The raw update response text is returned as the action result; onComplete
                    // does not read it.
                    return res;
                },
                onComplete: (result, odgovor) =>
                {
                    odgovor.Podpis = podpis;
                    odgovor.Dokument = dokumentXML;
                },
                preCondition: () =>
                {
                    this.SecurityPrecondition(TALRITIX.eHealth.IK.VarnostnaShema.VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    ValidateDocument(dokument, this.varnostnaShema.VrniInstitucijo(), this.varnostnaShema.VrniIdBPI(), false, this.varnostnaShema.IsSestraAdministrator(), this.varnostnaShema);
                    this.FillEmptyDataFromVS(dokument);
                }
            );
            }
            // Reached only when tipDokumenta is not Napotnica. It returns Napaka with the "Unknown
            // doc type" code and the document id, without contacting the service.
            var failureOdgovor = new TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor()
            {
                Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                {
                        new TALRITIX.eHealth.IK.Model.Sporocilo()
                        {
                            Id = dokument.Id,
                            Sifra = "Unknown doc type",
                            Opis = "Neznan tip dokumenta."
                        }
                }
            };
            return failureOdgovor;
        }

        /// <summary>
        /// V2 update, differing from the V1 helper in one step: updateReferralWithSignOperation
        /// also returns the service's referral XML, and the interactive signature is made over that
        /// XML. A supplied signature is still verified against the locally built XML, and the
        /// answer's Dokument is the locally built XML as well.
        /// </summary>
        private TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor PopraviDokumentV2(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument, string podpis, string adminSestraBPI, string smerniceId, string razlogZaDuplikat, string papirniIdNapotnice, string razlog)
        {
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            string dokumentXML = null;
            if (tipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica)
            {
                return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor>(
                akcija: () =>
                {
                    dokumentXML = this.ToOpenEHRString(dokument);
                    var popraviNapotnicoRequest = new UpdateReferralRequest()
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        UpdateReason = razlog,
                        AdminNurseIdentifier = string.IsNullOrEmpty(adminSestraBPI) && !string.IsNullOrEmpty(papirniIdNapotnice) ? this.varnostnaShema.VrniVSId() : adminSestraBPI,
                        GuidelineIdentifier = smerniceId,
                        ReasonForDuplicateProcedure = razlogZaDuplikat,
                        PaperReferralIdentifier = papirniIdNapotnice,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };

                    // referralXML starts empty and only serves as an input to the call. The XML to
                    // sign is read afterwards from odg.referralXML.
                    var referralXML = string.Empty;
                    var odg = operationsProxy.updateReferralWithSignOperation(popraviNapotnicoRequest, dokumentXML, referralXML);
                    if (odg.Status != Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odg.GetSporocilo(), odg.GetSporociloCode(), dokument.Id);
                    }
                    var res = odg.result;
                    referralXML = odg.referralXML;
                    var updateReferralResponse = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<UpdateReferralResponse>(res);
                    if (string.IsNullOrEmpty(podpis))
                    {
                        var odgSignature = this.VizualizacijaInPodpisPopravkaNapotnice(referralXML, new TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija
                        {
                            EnolicniId = updateReferralResponse.XdsDocumentHandleUniqueId
                        });
                        if (odgSignature.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odgSignature.GetSporocilo(), odgSignature.GetSporociloCode(), dokument.Id);
                        }
                        podpis = odgSignature.Podpis;
                        Log.Debug("Document signature: " + podpis);
                    }
                    else
                    {
                        Log.Debug("Received digital signature document: " + podpis);

                        if (!PreveriPodpisNapotnice(dokumentXML, podpis, this.varnostnaShema.GetClientCertificate()))
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                        }
                    }
                    var signDocRequest = new SignDocumentRequest()
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        PatientKZZIdentifier = ((dokument as TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica).Pacient.ZZZSId),
                        XdsDocumentHandleId = updateReferralResponse.XdsDocumentHandleId,
                        XdsDocumentHandleUniqueId = updateReferralResponse.XdsDocumentHandleUniqueId,
                        XdsDocumentHandleRepositoryUniqueId = updateReferralResponse.XdsDocumentHandleRepositoryUniqueId,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };
                    var signDocResponse = operationsProxy.signReferralOperation(signDocRequest, podpis);
                    if (signDocResponse.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(signDocResponse.GetSporocilo(), signDocResponse.GetSporociloCode(), dokument.Id);
                    }
                    return res;
                },
                onComplete: (result, odgovor) =>
                {
                    odgovor.Podpis = podpis;
                    odgovor.Dokument = dokumentXML;
                },
                preCondition: () =>
                {
                    // Same precondition as the V1 helper: grant check, validation as a
                    // non-cancellation, and doctor-name filling.
                    this.SecurityPrecondition(TALRITIX.eHealth.IK.VarnostnaShema.VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    ValidateDocument(dokument, this.varnostnaShema.VrniInstitucijo(), this.varnostnaShema.VrniIdBPI(), false, this.varnostnaShema.IsSestraAdministrator(), this.varnostnaShema);
                    this.FillEmptyDataFromVS(dokument);
                }
            );
            }
            var failureOdgovor = new TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor()
            {
                Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                {
                        new TALRITIX.eHealth.IK.Model.Sporocilo()
                        {
                            Id = dokument.Id,
                            Sifra = "Unknown doc type",
                            Opis = "Neznan tip dokumenta."
                        }
                }
            };
            return failureOdgovor;
        }

        /// <summary>
        /// Creates and signs a new referral. After the shared precondition, createReferralOperation
        /// returns the CreateReferralResponse and the service's referral XML. The assigned
        /// ReferralUniqueIdentifier is written into dokument.Id. The user signs the returned XML,
        /// or a supplied signature is checked against the local XML. signReferralOperation then
        /// submits the signature with the three XDS handles.
        /// </summary>
        private TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor OddajDokument(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument, string podpis, string razlogZaDuplikat, string smernicaID, string adminSestraBPI, string papirniIdNapotnice)
        {
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            string dokumentXML = null;
            if (tipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica)
            {
                return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor>(
                akcija: () =>
                {
                    dokumentXML = this.ToOpenEHRString(dokument);
                    var createReferralRequest = new CreateReferralRequest()
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        ReasonForDuplicateProcedure = razlogZaDuplikat,
                        GuidelineIdentifier = smernicaID,
                        AdminNurseIdentifier = string.IsNullOrEmpty(adminSestraBPI) && !string.IsNullOrEmpty(papirniIdNapotnice) ? this.varnostnaShema.VrniVSId() : adminSestraBPI,
                        PaperReferralIdentifier = papirniIdNapotnice,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };

                    // As in the V2 update, the empty referralXML is only an input, and the
                    // returned XML is taken from odg.referralXML.
                    var referralXML = string.Empty;
                    var odg = operationsProxy.createReferralOperation(createReferralRequest, dokumentXML, referralXML);
                    if (odg.Status != Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odg.GetSporocilo(), odg.GetSporociloCode(), dokument.Id);
                    }

                    var res = odg.result;
                    referralXML = odg.referralXML;
                    var createReferralResponse = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<CreateReferralResponse>(res);
                    Log.Debug("Assigned referral id: " + createReferralResponse.ReferralUniqueIdentifier);
                    Log.Debug("Referral document written to IH: " + referralXML);
                    // dokument.Id is set before signing, so later errors carry the new id and
                    // onComplete can report it as DocumentId. This assignment also changes the
                    // caller's Napotnica object.
                    dokument.Id = createReferralResponse.ReferralUniqueIdentifier;
                    if (string.IsNullOrEmpty(podpis))
                    {
                        // Signing happens after creation, so the referral already exists on the
                        // service when the dialog opens. Cancelling the dialog then returns a
                        // non-OK answer for a referral that was created but not signed.
                        var odgSignature = VizualizacijaInPodpisNapotnice(referralXML, new TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija { EnolicniId = createReferralResponse.XdsDocumentHandleUniqueId });
                        if (odgSignature.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odgSignature.GetSporocilo(), odgSignature.GetSporociloCode(), dokument.Id);
                        }
                        podpis = odgSignature.Podpis;
                        Log.Debug("Document signature: " + podpis);
                    }
                    else
                    {
                        Log.Debug("Received digital signature document: " + podpis);

                        if (!PreveriPodpisNapotnice(dokumentXML, podpis, this.varnostnaShema.GetClientCertificate()))
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                        }
                    }
                    var signDocRequest = new SignDocumentRequest()
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        PatientKZZIdentifier = ((dokument as TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica).Pacient.ZZZSId),
                        XdsDocumentHandleId = createReferralResponse.XdsDocumentHandleId,
                        XdsDocumentHandleUniqueId = createReferralResponse.XdsDocumentHandleUniqueId,
                        XdsDocumentHandleRepositoryUniqueId = createReferralResponse.XdsDocumentHandleRepositoryUniqueId,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };
                    var signDocResponse = operationsProxy.signReferralOperation(signDocRequest, podpis);
                    if (signDocResponse.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(signDocResponse.GetSporocilo(), signDocResponse.GetSporociloCode(), dokument.Id);
                    }
                    return res;
                },
                onComplete: (result, odgovor) =>
                {
                    odgovor.Podpis = podpis;
                    odgovor.Dokument = dokumentXML;
                    // Only the create path reports DocumentId; the update and cancel helpers leave
                    // it unset.
                    odgovor.DocumentId = dokument.Id;
                },
                preCondition: () =>
                {
                    this.SecurityPrecondition(TALRITIX.eHealth.IK.VarnostnaShema.VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    ValidateDocument(dokument, this.varnostnaShema.VrniInstitucijo(), this.varnostnaShema.VrniIdBPI(), false, this.varnostnaShema.IsSestraAdministrator(), this.varnostnaShema);
                    this.FillEmptyDataFromVS(dokument);
                }
            );
            }
            var failureOdgovor = new TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor()
            {
                Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                {
                        new TALRITIX.eHealth.IK.Model.Sporocilo()
                        {
                            Id = dokument.Id,
                            Sifra = "Unknown doc type",
                            Opis = "Neznan tip dokumenta."
                        }
                }
            };
            return failureOdgovor;
        }
        /// <summary>
        /// Fills the referring doctor's name only when that doctor exists and GetNaziv returns
        /// empty, using VrniNaziv from the session. For other document types delavec stays null and
        /// nothing changes.
        /// </summary>
        private void FillEmptyDataFromVS(TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument)
        {
            TALRITIX.eHealth.IK.Model.EHealthBase.ZdravstveniDelavec delavec = null;
            if (dokument is TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica)
            {
                delavec = (dokument as TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica).Napotovalec.Zdravnik;
            }

            if (delavec != null && string.IsNullOrEmpty(delavec.GetNaziv()))
            {
                this.ParseUserNameIntoDelavec(delavec, this.varnostnaShema.VrniNaziv());
            }
        }
        private void ParseUserNameIntoDelavec(TALRITIX.eHealth.IK.Model.EHealthBase.ZdravstveniDelavec delavec, string naziv)
        {
            if (string.IsNullOrEmpty(naziv)) return;
            // The name is split on single spaces: the first token becomes Priimek, the second Ime,
            // and any further tokens are dropped. Example: "X Y Z" gives Priimek X and Ime Y; "X"
            // alone sets only Priimek; "X  Y" with two spaces gives an empty Ime.
            string[] parsedNaziv = naziv.Split(' ');
            if (parsedNaziv.Length == 0) return;
            delavec.Priimek = parsedNaziv[0];
            if (parsedNaziv.Length > 1)
            {
                delavec.Ime = parsedNaziv[1];
            }
        }
        /// <summary>
        /// V1 cancellation. Validation runs inside ExecuteAndHandleErrors with razveljavitev true,
        /// and the Status of that answer decides whether the cancel request is sent. The request
        /// carries no reason code and no HealthcareProviderSpecificIndex, and the proxy's answer is
        /// returned directly.
        /// </summary>
        private TALRITIX.eHealth.IK.Model.Odgovor RazveljaviDokument(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument, string podpis, string razveljavitelj)
        {
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            if (tipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica)
            {
                var odg = TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<TALRITIX.eHealth.IK.Model.Odgovor>(
                  akcija: () =>
                  {
                      ValidateDocument(dokument, this.varnostnaShema.VrniInstitucijo(), this.varnostnaShema.VrniIdBPI(), true, this.varnostnaShema.IsSestraAdministrator(), this.varnostnaShema);
                      return null; },
                  onComplete: (obj, odgovor) => { });
                if (odg.Status != Model.Enum.S11StatusOperacije.OK)
                {
                    // A failed validation is returned as an OddajaDokumentaOdgovor with the same
                    // status and messages, and cancelReferralOperation is not called.
                    return new TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor
                    {
                        Status = odg.Status,
                        SeznamSporocil = odg.SeznamSporocil
                    };
                }

                // ReferralUniqueIdentifier comes from dokument.Id, so the model must already carry
                // the id assigned by the service.
                CancelReferralRequest cancelRequest = new CancelReferralRequest
                {
                    ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                    CancelledBy = razveljavitelj,
                    HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                    ReferralUniqueIdentifier = dokument.Id
                };
                return operationsProxy.cancelReferralOperation(cancelRequest);
            }
            else
            {
                var failureOdg = new TALRITIX.eHealth.IK.Model.Odgovor
                {
                    Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                    SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                                    {
                                        new TALRITIX.eHealth.IK.Model.Sporocilo
                                        {
                                            Id = dokument.Id,
                                            Sifra = "Unknown doc type",
                                            Opis = "Neznan tip dokumenta."
                                        }
                                    }
                };
                return failureOdg;
            }
        }

        /// <summary>
        /// V2 cancellation with signature. It builds the cancellation form of the openEHR XML and
        /// sends it with the numeric reason code and description through
        /// cancelReferralWithSignOperation. It then signs the XML the service returns, or verifies
        /// a supplied signature against the local XML, and submits the signature with
        /// signReferralOperation.
        /// </summary>
        private TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor RazveljaviDokumentV2(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, TALRITIX.eHealth.IK.Model.Dokumenti.EHealthDocumentBase dokument, string podpis, string razveljavitelj, TALRITIX.eHealth.IK.Model.Enum.S36RazlogRazveljavitveNapotnice razlogSifra, string razlogOpis)
        {
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            string dokumentXML = null;
            if (tipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica)
            {
                return TALRITIX.eHealth.IK.Helpers.Execution.ExecuteAndHandleErrors<TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor>(
                akcija: () =>
                {
                    // stornacija true makes the creator emit the cancellation form of the
                    // referral, which is the text that a supplied signature is checked against.
                    dokumentXML = this.ToOpenEHRString(dokument, true);
                    // CancellationReasonCode is the enum's underlying integer written in decimal.
                    // Example: a reason whose value is 3 is sent as "3", not as its name.
                    var cancelRequest = new CancelReferralRequest
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        CancelledBy = razveljavitelj,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        ReferralUniqueIdentifier = dokument.Id,
                        CancellationReasonCode = ((int)razlogSifra).ToString("d"),
                        CancellationReasonDescription = razlogOpis,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };

                    var referralXML = string.Empty;
                    var odg = operationsProxy.cancelReferralWithSignOperation(cancelRequest, dokumentXML, referralXML);
                    if (odg.Status != Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odg.GetSporocilo(), odg.GetSporociloCode(), dokument.Id);
                    }
                    var res = odg.result;
                    referralXML = odg.referralXML;
                    var cancelReferralResponse = TALRITIX.eHealth.IK.Helpers.SerializationHelper.Deserialize<CancelReferralResponse>(res);

                    // With no signature supplied, the cancellation XML returned by the service is
                    // shown and signed through VizualizacijaInPodpisRazveljavitveNapotnice, with
                    // the XDS unique id as EnolicniId.
                    if (string.IsNullOrEmpty(podpis))
                    {
                        var odgSignature = this.VizualizacijaInPodpisRazveljavitveNapotnice(referralXML, new TALRITIX.eHealth.IK.Model.Napotnice.IHIdentifikacija
                        {
                            EnolicniId = cancelReferralResponse.XdsDocumentHandleUniqueId
                        });
                        if (odgSignature.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(odgSignature.GetSporocilo(), odgSignature.GetSporociloCode(), dokument.Id);
                        }
                        podpis = odgSignature.Podpis;
                        Log.Debug("Document signature: " + podpis);
                    }
                    else
                    {
                        Log.Debug("Received digital signature document: " + podpis);

                        if (!PreveriPodpisNapotnice(dokumentXML, podpis, this.varnostnaShema.GetClientCertificate()))
                        {
                            throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Posredovani podpis ni veljaven.");
                        }
                    }
                    var signDocRequest = new SignDocumentRequest()
                    {
                        ApiKey = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey,
                        HealthcareProviderIndex = this.varnostnaShema.VrniInstitucijo().IdBPI,
                        PatientKZZIdentifier = ((dokument as TALRITIX.eHealth.IK.Model.Napotnice.Dokumenti.Napotnica).Pacient.ZZZSId),
                        XdsDocumentHandleId = cancelReferralResponse.XdsDocumentHandleId,
                        XdsDocumentHandleUniqueId = cancelReferralResponse.XdsDocumentHandleUniqueId,
                        XdsDocumentHandleRepositoryUniqueId = cancelReferralResponse.XdsDocumentHandleRepositoryUniqueId,
                        HealthcareProviderSpecificIndex = TALRITIX.eHealth.IK.Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex
                    };
                    var signDocResponse = operationsProxy.signReferralOperation(signDocRequest, podpis);
                    if (signDocResponse.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                    {
                        throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema(signDocResponse.GetSporocilo(), signDocResponse.GetSporociloCode(), dokument.Id);
                    }
                    return res;
                },
                onComplete: (result, odgovor) =>
                {
                    odgovor.Podpis = podpis;
                    odgovor.Dokument = dokumentXML;
                },
                preCondition: () =>
                {
                    this.SecurityPrecondition(TALRITIX.eHealth.IK.VarnostnaShema.VSPraviceEnum.ODDAJA_RECEPTA.ToString());
                    // The precondition validates with razveljavitev true, unlike the create and
                    // update helpers.
                    ValidateDocument(dokument, this.varnostnaShema.VrniInstitucijo(), this.varnostnaShema.VrniIdBPI(), true, this.varnostnaShema.IsSestraAdministrator(), this.varnostnaShema);
                    this.FillEmptyDataFromVS(dokument);
                }
            );
            }
            var failureOdgovor = new TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor()
            {
                Status = TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.Napaka,
                SeznamSporocil = new TALRITIX.eHealth.IK.Model.Sporocilo[]
                {
                        new TALRITIX.eHealth.IK.Model.Sporocilo()
                        {
                            Id = dokument.Id,
                            Sifra = "Unknown doc type",
                            Opis = "Neznan tip dokumenta."
                        }
                }
            };
            return failureOdgovor;
        }

        /// <summary>
        /// SetReturnSignature is called on the proxy before the query, so the choice applies to the
        /// queryDocumentById call made through it. A type other than Napotnica throws a plain
        /// Exception after that setting has been made.
        /// </summary>
        private string VrniDokument(TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta tipDokumenta, string docId, bool vrniPodpis)
        {
            TALRITIX.eHealth.IK.IKServer.IOperationsENAR operationsProxy = TALRITIX.eHealth.IK.IKServer.OperationsFactory.GetOperationsProxy(varnostnaShema, cosServiceAdapter);
            operationsProxy.SetReturnSignature(vrniPodpis);
            if (tipDokumenta == TALRITIX.eHealth.IK.Model.Enum.S01TipDokumenta.Napotnica)
            {
                return ExecuteOperation(operationsProxy.queryDocumentById, docId);
            }
            else
            {
                throw new System.Exception("Neznan tip dokumenta.");
            }
        }
        /// <summary>
        /// Logs the operation's method name with its argument, runs it, then logs the name with the
        /// result. An exception is logged by message and rethrown with throw, which keeps its
        /// original stack trace.
        /// </summary>
        private string ExecuteOperation(System.Func<string, string> operation, string argument)
        {
            Log.Info(new object[] { operation.Method.Name, argument });
            string result;
            try
            {
                result = operation(argument);
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message);
                throw;
            }
            Log.Info(new object[] { operation.Method.Name, result });
            return result;
        }
        /// <summary>
        /// An invalid SAML token triggers a silent re-login with the same certificate, certificate
        /// source and institution. The grant list is then checked as an OR, and an empty or null
        /// list means no grant is required.
        /// </summary>
        private void SecurityPrecondition(params string[] requiredGrants)
        {
            bool hasPermissions = false;
            if (!this.varnostnaShema.IsSamlTokenValid())
            {
                Log.Info("Varnostna seja je pretekla. Izvajam ponovno prijavo.");
                // Certificate, source and institution are read before Logout, so the same values
                // can be handed to Login afterwards.
                var b64Certificate = System.Convert.ToBase64String(this.varnostnaShema.GetClientCertificate().RawData);
                TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata virCertifikata = this.varnostnaShema.VirCertifikata;
                TALRITIX.eHealth.IK.Model.EHealthBase.Institucija institucija = this.varnostnaShema.VrniInstitucijo();
                // Login would log out by itself, but this explicit Logout lets a failed logout be
                // reported with its own message before any login is tried.
                var odg = this.Logout();
                if(odg.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                {
                    throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Napaka ob odjavi pred ponovno prijavo (pretekla varnostna seja): " + odg.GetSporocilo(), odg.GetSporociloCode());
                }
                odg = this.Login(b64Certificate, virCertifikata, institucija);
                if(odg.Status != TALRITIX.eHealth.IK.Model.Enum.S11StatusOperacije.OK)
                {
                    throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Napaka ob ponovni prijavi (pretekla varnostna seja): " + odg.GetSporocilo(), odg.GetSporociloCode());
                }
            }
            if (requiredGrants != null && requiredGrants.Length > 0)
            {
                // Any one grant is enough: the loop stops at the first authorised one. Example:
                // with ODDAJA_RECEPTA alone and IsAuthorized false, hasPermissions stays false and
                // the method throws.
                for (int i = 0; i < requiredGrants.Length; ++i)
                {
                    hasPermissions = this.varnostnaShema.IsAuthorized(requiredGrants[i]);
                    if (hasPermissions) break;
                }
            }
            else
            {
                hasPermissions = true;
            }
            if(!hasPermissions)
            {
                throw new TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema("Nimate pravic za izvajanje želene operacije.");
            }
        }
        /// <summary>
        /// Parses an enum by member name, with a fallback. Enum.IsDefined with a string matches
        /// names exactly and case-sensitively, so "KDP" parses to KDP, while "kdp", " KDP" or a
        /// numeric string such as "1" return defaultValue. Null and empty also return defaultValue,
        /// so Enum.Parse only ever sees a defined name.
        /// </summary>
        protected static TEnum ToEnum<TEnum>(string strEnumValue, TEnum defaultValue)
        {
            if (string.IsNullOrEmpty(strEnumValue) || !System.Enum.IsDefined(typeof(TEnum), strEnumValue))
            {
                return defaultValue;
            }
            return (TEnum)System.Enum.Parse(typeof(TEnum), strEnumValue);
        }
        /// <summary>
        /// Static logger for this class, initialised before its first use, including the uses in
        /// the constructor. GetCurrentMethod().DeclaringType resolves to Napotnice.
        /// </summary>
        private static readonly log4net.ILog Log = TALRITIX.eHealth.IK.Logger.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    }

}
