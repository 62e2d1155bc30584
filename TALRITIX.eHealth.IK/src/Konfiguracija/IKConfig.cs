/*
 * Keeps the library's process-wide configuration as one static Konfiguracija, first built from
 * application settings, where IKLib_Production chooses between the production and the test
 * addresses. Configure replaces that object with one parsed from an XML string. It fills in any
 * missing sections, copies every value the XML did not supply from the previous object, and then
 * raises OnConfigurationChanged. The three GetConfig_ methods build separate preset objects from
 * the Deployments table and the path constants, and they do not install them. The static
 * constructor calls TransformConfiguration.Initialize once, when the class is first used.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using log4net;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model;
using Environment = TALRITIX.eHealth.IK.Model.Environment;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Transform;
using TALRITIX.eHealth.IK.DigSig.PinCaching;
using System.Collections.Generic;

namespace TALRITIX.eHealth.IK.Konfiguracija
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IKConfig
	{
		/// <summary>
		/// A composite format string with one placeholder, so it has to go through string.Format
		/// before use; formatting it with 1.2 gives IK/1.2.
		/// </summary>
		public const string UserAgent = "IK/{0}";
		/// <summary>
		/// These relative paths are added straight onto an ePrescription base address from
		/// Deployments, which already ends in a slash, so no separator is inserted.
		/// </summary>
		internal const string QueryServicePath = "queryService";
		internal const string PrescribeServicePath = "prescribeService";
		internal const string DispenseServicePath = "dispenseService";
		internal const string ConversationServicePath = "conversationService";
		internal const string TransformationServicePath = "trans";
		internal const string TransformationVersionServicePath = "transversion";

		/// <summary>
		/// Test and Development point to the same host for both applications. The ENarocanje values
		/// are complete endpoints, which the presets use without adding a path. A lookup for a pair
		/// that is not in the table throws KeyNotFoundException.
		/// </summary>
		public static readonly IDictionary<AppEnvironment, string> Deployments = new Dictionary<AppEnvironment, string>() {
			{
				new AppEnvironment {
					Application = Application.ERecepti,
					Environment = Environment.Production
				},
				"https://services.portal.example/ePrescription-ws/"
			},
			{
				new AppEnvironment {
					Application = Application.ERecepti,
					Environment = Environment.Test
				},
				"https://services-test.portal.example/ePrescription-ws/"
			},
			{
				new AppEnvironment {
					Application = Application.ERecepti,
					Environment = Environment.Development
				},
				"https://services-test.portal.example/ePrescription-ws/"
			},
			{
				new AppEnvironment {
					Application = Application.ENarocanje,
					Environment = Environment.Development
				},
				"https://services-test.portal.example/ordering/MedicalOrdering.CentralService.WebServices/COSWebServicePublic.asmx"
			},
			{
				new AppEnvironment {
					Application = Application.ENarocanje,
					Environment = Environment.Test
				},
				"https://services-test.portal.example/ordering/MedicalOrdering.CentralService.WebServices/COSWebServicePublic.asmx"
			},
			{
				new AppEnvironment {
					Application = Application.ENarocanje,
					Environment = Environment.Production
				},
				"https://ordering.portal.example/COSWebServicePublic.asmx"
			}
		};
		/// <summary>
		/// The logger is keyed by the declaring type, IKConfig, so its messages share one logger
		/// name.
		/// </summary>
		private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Subscribers get the object that has just been installed, after the merge with the
		/// previous values.
		/// </summary>
		public delegate void ConfigurationChanged(Konfiguracija konfiguracija);
		public static event ConfigurationChanged OnConfigurationChanged;

		/// <summary>
		/// The starting configuration. A production build logs at level 3 (debug) and any other
		/// build at level 1 (warn). Only values are set here, so every Specified flag stays false.
		/// When a later Configure omits a field, the merge copies both the value and that false
		/// flag forward.
		/// </summary>
		private static Konfiguracija konfiguracija =
			new Konfiguracija
			{
				NivoLogiranja = Properties.Settings.Default.IKLib_Production ? 3 : 1,
				UrlVarnostnaShema = Properties.Settings.Default.IKLib_Production
                    ? Properties.Settings.Default.IKLIB_VSSTSUrl
				    : Properties.Settings.Default.IKLIB_VSSTSUrl_Test,
				CakajNaSpletnoStoritev = Properties.Settings.Default.WebServicesTimeout,
				PinCachingEnabled = true,
				PinCacherImplementation = PinCacherImplementation.PinManager,
				KonfiguracijaInterakcije = new KonfiguracijaInterakcije
				{
					Url = Properties.Settings.Default.IKLib_InteractionService_LexiInterakcije,
					InterakcijeClientId = string.Empty,
					KontraindikacijeClientId = string.Empty,
					WADAClientId = string.Empty
				},
				KonfiguracijaRecepti = new KonfiguracijaRecepti
				{
					UrlPoizvedbe = Properties.Settings.Default.IKLib_Production
						? Properties.Settings.Default.IKLib_QueryService
						: Properties.Settings.Default.IKLib_QueryService_Test,
					UrlPredpis = Properties.Settings.Default.IKLib_Production
						? Properties.Settings.Default.IKLib_PrescribeService
						: Properties.Settings.Default.IKLib_PrescribeService_Test,
					UrlIzdaja = Properties.Settings.Default.IKLib_Production
						? Properties.Settings.Default.IKLib_DispenseService
						: Properties.Settings.Default.IKLib_DispenseService_Test,
					UrlSporocila = Properties.Settings.Default.IKLib_Production
						? Properties.Settings.Default.IKLib_ConversationService
						: Properties.Settings.Default.IKLib_ConversationService_Test,
					OmogociPreklicPodpisa = Properties.Settings.Default.AllowSignFormCancel
				},
				KonfiguracijaNapotnice = new KonfiguracijaNapotnice
				{
					UrlNapotnice = Properties.Settings.Default.IKLib_Production
						? Properties.Settings.Default.IKLib_COSService
						: Properties.Settings.Default.IKLib_COSService_Test,
					NovaVizualizacija = Properties.Settings.Default.NewVisualization
				},
				CakajNaOdgovor = Properties.Settings.Default.FileWaitTimeoutMiliseconds,
				LokalnaMapa = Properties.Settings.Default.LocalDirectory,
				OddaljenaMapa = Properties.Settings.Default.RemoteDirectory,
				IzbrisiDatotekoPoBranju = Properties.Settings.Default.DeleteFileAfterRead,
				OmogociOddaljenoDelo = Properties.Settings.Default.EnableRemote
			};

		/// <summary>
		/// Returns the live shared instance, not a copy, so changes made through it affect all
		/// readers. Configure replaces the reference, so code that kept the old object still sees
		/// the old values.
		/// </summary>
		public static Konfiguracija Konfiguracija
		{
			get
			{
				return konfiguracija;
			}
		}

		/// <summary>
		/// Runs once before the first use of the class, after the static field initializers above.
		/// </summary>
		static IKConfig()
		{
			TransformConfiguration.Initialize();
		}

		/// <summary>
		/// Builds a new object for the Test environment and never assigns it to the shared field.
		/// Fields not set here keep their type defaults, for example PinCachingEnabled is false.
		/// </summary>
		public static Konfiguracija GetConfig_Test()
		{
			AppEnvironment appEnvironment = new AppEnvironment
			{
				Application = Application.ERecepti,
				Environment = Environment.Test
			};

			AppEnvironment narocanjeEnvironment = new AppEnvironment
			{
				Application = Application.ENarocanje,
				Environment = Environment.Test
			};

			return new Konfiguracija()
			{
				NivoLogiranja = 1,
				CasovnaDiagnostika = true,
				UrlVarnostnaShema = string.Format("https://{0}/VS.webservices/services/PicketLinkSTS", "services-test.portal.example"),
				KonfiguracijaInterakcije = new KonfiguracijaInterakcije
				{
					Url = "http://interactions.example/mztest/LexiInterakcije.asmx",
					InterakcijeClientId = string.Empty,
					KontraindikacijeClientId = string.Empty,
					WADAClientId = string.Empty
				},
				KonfiguracijaRecepti = new KonfiguracijaRecepti
				{
					UrlPoizvedbe = Deployments[appEnvironment] + QueryServicePath,
					UrlPredpis = Deployments[appEnvironment] + PrescribeServicePath,
					UrlIzdaja = Deployments[appEnvironment] + DispenseServicePath,
					UrlSporocila = Deployments[appEnvironment] + ConversationServicePath
				},
				KonfiguracijaNapotnice = new KonfiguracijaNapotnice
				{
					UrlNapotnice = Deployments[narocanjeEnvironment]
				}
			};
		}

		/// <summary>
		/// Same structure as the Test preset, but it reads the Production entries of Deployments,
		/// uses the production STS and interaction hosts, and leaves CasovnaDiagnostika false.
		/// </summary>
		public static Konfiguracija GetConfig_Produkcija()
		{
			AppEnvironment appEnvironment = new AppEnvironment
			{
				Application = Application.ERecepti,
				Environment = Environment.Production
			};

			AppEnvironment narocanjeEnvironment = new AppEnvironment
			{
				Application = Application.ENarocanje,
				Environment = Environment.Production
			};

			return new Konfiguracija()
			{
				NivoLogiranja = 1,
				UrlVarnostnaShema = string.Format("https://{0}/VS.webservices/services/PicketLinkSTS", "services.portal.example"),
				KonfiguracijaInterakcije = new KonfiguracijaInterakcije
				{
					Url = "http://interactions.example/mz/LexiInterakcije.asmx",
					InterakcijeClientId = string.Empty,
					KontraindikacijeClientId = string.Empty,
					WADAClientId = string.Empty
				},
				KonfiguracijaRecepti = new KonfiguracijaRecepti
				{
					UrlPoizvedbe = Deployments[appEnvironment] + QueryServicePath,
					UrlPredpis = Deployments[appEnvironment] + PrescribeServicePath,
					UrlIzdaja = Deployments[appEnvironment] + DispenseServicePath,
					UrlSporocila = Deployments[appEnvironment] + ConversationServicePath
				},
				KonfiguracijaNapotnice = new KonfiguracijaNapotnice
				{
					UrlNapotnice = Deployments[narocanjeEnvironment]
				}
			};
		}

		/// <summary>
		/// Development preset: ePrescription and referrals both use the Development entries of
		/// Deployments.
		/// </summary>
		public static Konfiguracija GetConfig_Razvoj()
		{
			// The Development and Test entries of Deployments hold the same addresses. The result
			// therefore equals GetConfig_Test's except that CasovnaDiagnostika stays false.
			AppEnvironment appEnvironment = new AppEnvironment
			{
				Application = Application.ERecepti,
				Environment = Environment.Development
			};

			// Looks up the Development referral address.
			AppEnvironment narocanjeEnvironment = new AppEnvironment
			{
				Application = Application.ENarocanje,
				Environment = Environment.Development
			};

			// The STS host and the interaction address are the same as in the Test preset.
			return new Konfiguracija()
			{
				NivoLogiranja = 1,
				UrlVarnostnaShema = string.Format("https://{0}/VS.webservices/services/PicketLinkSTS", "services-test.portal.example"),
				KonfiguracijaInterakcije = new KonfiguracijaInterakcije
				{
					Url = "http://interactions.example/mztest/LexiInterakcije.asmx", 
					InterakcijeClientId = string.Empty,
					KontraindikacijeClientId = string.Empty,
					WADAClientId = string.Empty
				},
				KonfiguracijaRecepti = new KonfiguracijaRecepti
				{
					UrlPoizvedbe = Deployments[appEnvironment] + QueryServicePath,
					UrlPredpis = Deployments[appEnvironment] + PrescribeServicePath,
					UrlIzdaja = Deployments[appEnvironment] + DispenseServicePath,
					UrlSporocila = Deployments[appEnvironment] + ConversationServicePath
				},
				KonfiguracijaNapotnice = new KonfiguracijaNapotnice
				{
					UrlNapotnice = Deployments[narocanjeEnvironment]
				}
			};
		}

		/// <summary>
		/// Konfiguriranje parametrov knjižnice za e-recept
		/// </summary>
		/// <param name="configuration">Konfiguracija v obliki XML niza</param>
		public static void Configure(string configuration)
		{
			// The full XML input is written to the log at Info level before it is parsed,
			// including any client identifiers it contains.
			Log.Info("Receiving configuration data:");
			Log.Info(configuration);
			try
			{
				// The previous object has to be kept before the field is overwritten, because the
				// merge below reads its values from it.
				Konfiguracija oldConf = konfiguracija;
				// If Deserialize throws, nothing is assigned and the field keeps the previous
				// object. An exception after this line leaves the new, partly merged object
				// installed.
				konfiguracija = SerializationHelper.Deserialize<Konfiguracija>(configuration);

				// Missing sections are replaced with empty objects so the merge can read them
				// without null checks. An omitted section then takes every merged value from the
				// previous configuration.
				if (konfiguracija.KonfiguracijaRecepti == null)
					konfiguracija.KonfiguracijaRecepti = new KonfiguracijaRecepti();
				if (konfiguracija.KonfiguracijaInterakcije == null)
					konfiguracija.KonfiguracijaInterakcije = new KonfiguracijaInterakcije();
				if (konfiguracija.KonfiguracijaNapotnice == null)
					konfiguracija.KonfiguracijaNapotnice = new KonfiguracijaNapotnice();

				// Must run after the null sections are filled in, since it reads every section of
				// the new object.
				RestoreUnchangedConfiguration(oldConf);

				// The event fires only when there is at least one subscriber, and only after the
				// merge, so handlers see the final values.
				if (OnConfigurationChanged != null)
					OnConfigurationChanged(konfiguracija);
			}
			catch (Exception exc)
			{
				Log.Error("Error while handling configuration request: " + exc.Message); 
				Log.Error(exc.StackTrace);
				// Every failure, including a parse error, becomes a SplosnaIzjema whose text holds
				// only the original message. The original exception is not passed on, only logged.
				throw new SplosnaIzjema("Napaka pri izvedbi konfiguracije: " + exc.Message);
			}
		}

		/// <summary>
		/// Works on the current field in place, using two rules. A string that is null or empty
		/// takes the previous value, so Configure can never clear an address to empty. A value-type
		/// field takes the previous value when its Specified flag is false. The previous sections
		/// are never null, because the defaults set all three and Configure fills any missing ones
		/// before installing.
		/// </summary>
		private static void RestoreUnchangedConfiguration(Konfiguracija prejsnjaKonfiguracija)
		{
			if (string.IsNullOrEmpty(konfiguracija.UrlVarnostnaShema))
			{
				konfiguracija.UrlVarnostnaShema = prejsnjaKonfiguracija.UrlVarnostnaShema;
				Log.Debug("Restoring VS URL to " + konfiguracija.UrlVarnostnaShema);
			}

			// poizvedbe
			if (string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlIzdaja))
				konfiguracija.KonfiguracijaRecepti.UrlIzdaja = prejsnjaKonfiguracija.KonfiguracijaRecepti.UrlIzdaja;
			// The three interaction client identifiers are not handled in this method, so omitting
			// them in the XML leaves whatever the deserializer produced.
			if (string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe))
				konfiguracija.KonfiguracijaRecepti.UrlPoizvedbe = prejsnjaKonfiguracija.KonfiguracijaRecepti.UrlPoizvedbe;
			if (string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlPredpis))
				konfiguracija.KonfiguracijaRecepti.UrlPredpis = prejsnjaKonfiguracija.KonfiguracijaRecepti.UrlPredpis;
			if (string.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlSporocila))
				konfiguracija.KonfiguracijaRecepti.UrlSporocila = prejsnjaKonfiguracija.KonfiguracijaRecepti.UrlSporocila;

			//interakcije
			if (string.IsNullOrEmpty(konfiguracija.KonfiguracijaInterakcije.Url))
				konfiguracija.KonfiguracijaInterakcije.Url = prejsnjaKonfiguracija.KonfiguracijaInterakcije.Url;
		   
            //Napotnice

			if (string.IsNullOrEmpty(konfiguracija.KonfiguracijaNapotnice.UrlNapotnice))
				konfiguracija.KonfiguracijaNapotnice.UrlNapotnice = prejsnjaKonfiguracija.KonfiguracijaNapotnice.UrlNapotnice;

			// When copying, the Specified flag is copied together with the value, so a value that
			// was inherited stays marked as not supplied.
			if (!konfiguracija.KonfiguracijaInterakcije.Http10ProtokolSpecified)
			{
				konfiguracija.KonfiguracijaInterakcije.Http10Protokol = prejsnjaKonfiguracija.KonfiguracijaInterakcije.Http10Protokol;
				konfiguracija.KonfiguracijaInterakcije.Http10ProtokolSpecified = prejsnjaKonfiguracija.KonfiguracijaInterakcije.Http10ProtokolSpecified;
			}

			// Example: the defaults set level 3 with the flag false. XML without a logging level
			// leaves the flag false, so level 3 and the false flag are both copied. XML that
			// supplies level 0 with the flag set keeps 0.
			if (!konfiguracija.NivoLogiranjaSpecified)
			{
				konfiguracija.NivoLogiranja = prejsnjaKonfiguracija.NivoLogiranja;
				konfiguracija.NivoLogiranjaSpecified = prejsnjaKonfiguracija.NivoLogiranjaSpecified;
			}

			// The same rule applies to this and each flag pair below: the new value is kept only
			// when its own Specified flag is true.
			if (!konfiguracija.CasovnaDiagnostikaSpecified)
			{
				konfiguracija.CasovnaDiagnostika = prejsnjaKonfiguracija.CasovnaDiagnostika;
				konfiguracija.CasovnaDiagnostikaSpecified = prejsnjaKonfiguracija.CasovnaDiagnostikaSpecified;
			}

			if (!konfiguracija.NamestiKorenskoPotrdiloSpecified)
			{
				konfiguracija.NamestiKorenskoPotrdilo = prejsnjaKonfiguracija.NamestiKorenskoPotrdilo;
				konfiguracija.NamestiKorenskoPotrdiloSpecified = prejsnjaKonfiguracija.NamestiKorenskoPotrdiloSpecified;
			}

			if (!konfiguracija.NamestiZZZSKorenskoPotrdiloSpecified)
			{
				konfiguracija.NamestiZZZSKorenskoPotrdilo = prejsnjaKonfiguracija.NamestiZZZSKorenskoPotrdilo;
				konfiguracija.NamestiZZZSKorenskoPotrdiloSpecified = prejsnjaKonfiguracija.NamestiZZZSKorenskoPotrdiloSpecified;
			}

			if (!konfiguracija.NamestiPOSTArCAKorenskoPotrdiloSpecified)
			{
				konfiguracija.NamestiPOSTArCAKorenskoPotrdilo = prejsnjaKonfiguracija.NamestiPOSTArCAKorenskoPotrdilo;
				konfiguracija.NamestiPOSTArCAKorenskoPotrdiloSpecified = prejsnjaKonfiguracija.NamestiPOSTArCAKorenskoPotrdiloSpecified;
			}

			if (!konfiguracija.RegistrirajPKPotrdiloSpecified)
			{
				konfiguracija.RegistrirajPKPotrdilo = prejsnjaKonfiguracija.RegistrirajPKPotrdilo;
				konfiguracija.RegistrirajPKPotrdiloSpecified = prejsnjaKonfiguracija.RegistrirajPKPotrdiloSpecified;
			}

			// The defaults never set this directory, so it stays null until some XML supplies a
			// non-empty path.
			if (string.IsNullOrEmpty(konfiguracija.ImenikLogiranja))
				konfiguracija.ImenikLogiranja = prejsnjaKonfiguracija.ImenikLogiranja;

			// The default comes from FileWaitTimeoutMiliseconds. It is inherited whenever the XML
			// leaves it unspecified.
			if (!konfiguracija.CakajNaOdgovorSpecified)
			{
				konfiguracija.CakajNaOdgovor = prejsnjaKonfiguracija.CakajNaOdgovor;
				konfiguracija.CakajNaOdgovorSpecified = prejsnjaKonfiguracija.CakajNaOdgovorSpecified;
			}

			// Both folder paths follow the string rule, so an empty element keeps the earlier path
			// rather than clearing it.
			if (string.IsNullOrEmpty(konfiguracija.LokalnaMapa))
				konfiguracija.LokalnaMapa = prejsnjaKonfiguracija.LokalnaMapa;

			if (string.IsNullOrEmpty(konfiguracija.OddaljenaMapa))
				konfiguracija.OddaljenaMapa = prejsnjaKonfiguracija.OddaljenaMapa;

			if (!konfiguracija.IzbrisiDatotekoPoBranjuSpecified)
			{
				konfiguracija.IzbrisiDatotekoPoBranju = prejsnjaKonfiguracija.IzbrisiDatotekoPoBranju;
				konfiguracija.IzbrisiDatotekoPoBranjuSpecified = prejsnjaKonfiguracija.IzbrisiDatotekoPoBranjuSpecified;
			}

			if (!konfiguracija.OmogociOddaljenoDeloSpecified)
			{
				konfiguracija.OmogociOddaljenoDelo = prejsnjaKonfiguracija.OmogociOddaljenoDelo;
				konfiguracija.OmogociOddaljenoDeloSpecified = prejsnjaKonfiguracija.OmogociOddaljenoDeloSpecified;
			}

			// This value lives in the Recepti section, which may be a freshly created empty object
			// when the XML had no such section.
			if (!konfiguracija.KonfiguracijaRecepti.OmogociPreklicPodpisaSpecified)
			{
				konfiguracija.KonfiguracijaRecepti.OmogociPreklicPodpisa = prejsnjaKonfiguracija.KonfiguracijaRecepti.OmogociPreklicPodpisa;
				konfiguracija.KonfiguracijaRecepti.OmogociPreklicPodpisaSpecified = prejsnjaKonfiguracija.KonfiguracijaRecepti.OmogociPreklicPodpisaSpecified;
			}
			
			// Both checks read the Napotnice section of the new object, which the caller has
			// already made non-null.
			if (!konfiguracija.KonfiguracijaNapotnice.NovaVizualizacijaSpecified)
			{
				konfiguracija.KonfiguracijaNapotnice.NovaVizualizacija = prejsnjaKonfiguracija.KonfiguracijaNapotnice.NovaVizualizacija;
				konfiguracija.KonfiguracijaNapotnice.NovaVizualizacijaSpecified = prejsnjaKonfiguracija.KonfiguracijaNapotnice.NovaVizualizacijaSpecified;
			}

			if (!konfiguracija.KonfiguracijaNapotnice.WebServicesVersionSpecified)
			{
				konfiguracija.KonfiguracijaNapotnice.WebServicesVersion = prejsnjaKonfiguracija.KonfiguracijaNapotnice.WebServicesVersion;
				konfiguracija.KonfiguracijaNapotnice.WebServicesVersionSpecified = prejsnjaKonfiguracija.KonfiguracijaNapotnice.WebServicesVersionSpecified;
			}

            // The default comes from WebServicesTimeout. The flag rule keeps it unless the XML
            // explicitly supplies a value.
            if (!konfiguracija.CakajNaSpletnoStoritevSpecified)
            {
                konfiguracija.CakajNaSpletnoStoritev = prejsnjaKonfiguracija.CakajNaSpletnoStoritev;
                konfiguracija.CakajNaSpletnoStoritevSpecified = prejsnjaKonfiguracija.CakajNaSpletnoStoritevSpecified;
            }

            // The defaults turn PIN caching on. A new configuration can turn it off only by
            // supplying the value so that its flag is set.
            if (!konfiguracija.PinCachingEnabledSpecified)
            {
                konfiguracija.PinCachingEnabled = prejsnjaKonfiguracija.PinCachingEnabled;
                konfiguracija.PinCachingEnabledSpecified = prejsnjaKonfiguracija.PinCachingEnabledSpecified;
            }
            
            // The last pair follows the same rule. The defaults set PinManager, and that value
            // carries forward until it is explicitly supplied.
            if (!konfiguracija.PinCacherImplementationSpecified)
            {
                konfiguracija.PinCacherImplementation = prejsnjaKonfiguracija.PinCacherImplementation;
                konfiguracija.PinCacherImplementationSpecified = prejsnjaKonfiguracija.PinCacherImplementationSpecified;
            }
		}
	}
}
