namespace TALRITIX.eHealth.IK.Properties {
    /// <summary>
    ///   Razred, ki ga potrebujete za poizvedbo po nizih lokaliziranih virov itd. z določenim tipom.
    /// </summary>
    // Samodejni gradnik. Nikoli ne spreminjajte tega razreda.
    // Ko želite, da se število vključi ali izključi ali ponovno izdela,
    // zaženite orodje ResGen s programom VisualStudio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vrne predpomnjeni primerek ResourceManager, ki ga uporablja ta razred.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TALRITIX.eHealth.IK.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Preglasi lastnost trenutnega niti za CurrentUICulture s pomočjo tega
        ///   viru za poizvedbo.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AdministrativeDataTemplate {
            get {
                return ResourceManager.GetString("AdministrativeDataTemplate", resourceCulture);
            }
        }
        
        internal static string AdmissionDateTemplate {
            get {
                return ResourceManager.GetString("AdmissionDateTemplate", resourceCulture);
            }
        }
        
        internal static string AdmissionReferralTypeIdTemplate {
            get {
                return ResourceManager.GetString("AdmissionReferralTypeIdTemplate", resourceCulture);
            }
        }
        
        internal static string AppointmentDateTemplate {
            get {
                return ResourceManager.GetString("AppointmentDateTemplate", resourceCulture);
            }
        }
        
        internal static string AppointmentRequestedDateTemplate {
            get {
                return ResourceManager.GetString("AppointmentRequestedDateTemplate", resourceCulture);
            }
        }
        
        internal static string CreationDateTemplate {
            get {
                return ResourceManager.GetString("CreationDateTemplate", resourceCulture);
            }
        }
        
        internal static string eerSSLCert {
            get {
                return ResourceManager.GetString("eerSSLCert", resourceCulture);
            }
        }
        
        internal static string ForeignAddressTemplate {
            get {
                return ResourceManager.GetString("ForeignAddressTemplate", resourceCulture);
            }
        }
        
        internal static byte[] GoDaddyG2 {
            get {
                object obj = ResourceManager.GetObject("GoDaddyG2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] GoDaddyRootG2 {
            get {
                object obj = ResourceManager.GetObject("GoDaddyRootG2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string InjuryDateTemplate {
            get {
                return ResourceManager.GetString("InjuryDateTemplate", resourceCulture);
            }
        }
        
        internal static string InjuryEmployerIdentifierTemplate {
            get {
                return ResourceManager.GetString("InjuryEmployerIdentifierTemplate", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ki_0 {
            get {
                object obj = ResourceManager.GetObject("ki_0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ki_1 {
            get {
                object obj = ResourceManager.GetObject("ki_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ki_2 {
            get {
                object obj = ResourceManager.GetObject("ki_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ki_3 {
            get {
                object obj = ResourceManager.GetObject("ki_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ki_4 {
            get {
                object obj = ResourceManager.GetObject("ki_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Legend {
            get {
                object obj = ResourceManager.GetObject("Legend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Log4NetConfiguration {
            get {
                return ResourceManager.GetString("Log4NetConfiguration", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap MZlogo {
            get {
                object obj = ResourceManager.GetObject("MZlogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Onset_delayed {
            get {
                object obj = ResourceManager.GetObject("Onset_delayed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Onset_rapid {
            get {
                object obj = ResourceManager.GetObject("Onset_rapid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PatientContactAddressTemplate {
            get {
                return ResourceManager.GetString("PatientContactAddressTemplate", resourceCulture);
            }
        }
        
        internal static string PatientContactTemplate {
            get {
                return ResourceManager.GetString("PatientContactTemplate", resourceCulture);
            }
        }
        
        internal static string PatientInternalIdentifierTemplate {
            get {
                return ResourceManager.GetString("PatientInternalIdentifierTemplate", resourceCulture);
            }
        }
        
        internal static string PersonalDemographicsTemplate {
            get {
                return ResourceManager.GetString("PersonalDemographicsTemplate", resourceCulture);
            }
        }
        
        internal static string PersonalInsuranceTemplate {
            get {
                return ResourceManager.GetString("PersonalInsuranceTemplate", resourceCulture);
            }
        }
        
        internal static byte[] postaca {
            get {
                object obj = ResourceManager.GetObject("postaca", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] POSTArCA {
            get {
                object obj = ResourceManager.GetObject("POSTArCA", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] POSTArCA_G2 {
            get {
                object obj = ResourceManager.GetObject("POSTArCA_G2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] POSTArCA_Root {
            get {
                object obj = ResourceManager.GetObject("POSTArCA_Root", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string PrecedenceInabilityTemplate {
            get {
                return ResourceManager.GetString("PrecedenceInabilityTemplate", resourceCulture);
            }
        }
        
        internal static string PrecedenceNursingTemplate {
            get {
                return ResourceManager.GetString("PrecedenceNursingTemplate", resourceCulture);
            }
        }
        
        internal static string PrecedencePregnancyTemplate {
            get {
                return ResourceManager.GetString("PrecedencePregnancyTemplate", resourceCulture);
            }
        }
        
        internal static string PrecedencePreventionTemplate {
            get {
                return ResourceManager.GetString("PrecedencePreventionTemplate", resourceCulture);
            }
        }
        
        internal static string PrevReferralUniqueIdentifierTemplate {
            get {
                return ResourceManager.GetString("PrevReferralUniqueIdentifierTemplate", resourceCulture);
            }
        }
        
        internal static string ProfessionalDemographicsTemplate {
            get {
                return ResourceManager.GetString("ProfessionalDemographicsTemplate", resourceCulture);
            }
        }
        
        internal static string RealizatorDemographicsTemplate {
            get {
                return ResourceManager.GetString("RealizatorDemographicsTemplate", resourceCulture);
            }
        }
        
        internal static string RealizatorInstitutionTemplate {
            get {
                return ResourceManager.GetString("RealizatorInstitutionTemplate", resourceCulture);
            }
        }
        
        internal static string RealizatorOrganisationTemplate {
            get {
                return ResourceManager.GetString("RealizatorOrganisationTemplate", resourceCulture);
            }
        }
        
        internal static string ReasonForCancellationTemplate {
            get {
                return ResourceManager.GetString("ReasonForCancellationTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralAppointmentTemplate {
            get {
                return ResourceManager.GetString("ReferralAppointmentTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralInjuryTemplate {
            get {
                return ResourceManager.GetString("ReferralInjuryTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralInternalIdentifierTemplate {
            get {
                return ResourceManager.GetString("ReferralInternalIdentifierTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralStatusTemplate {
            get {
                return ResourceManager.GetString("ReferralStatusTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralSummaryTemplate {
            get {
                return ResourceManager.GetString("ReferralSummaryTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralTemplate {
            get {
                return ResourceManager.GetString("ReferralTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralUniqueIdentifierTemplate {
            get {
                return ResourceManager.GetString("ReferralUniqueIdentifierTemplate", resourceCulture);
            }
        }
        
        internal static string ReferralV2Template {
            get {
                return ResourceManager.GetString("ReferralV2Template", resourceCulture);
            }
        }
        
        internal static string RequestorReferralTypeIdTemplate {
            get {
                return ResourceManager.GetString("RequestorReferralTypeIdTemplate", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Risk_error {
            get {
                object obj = ResourceManager.GetObject("Risk_error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Risk_info {
            get {
                object obj = ResourceManager.GetObject("Risk_info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Risk_warning {
            get {
                object obj = ResourceManager.GetObject("Risk_warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MA_R_100 {
            get {
                object obj = ResourceManager.GetObject("S_MA_R_100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MA_R_25 {
            get {
                object obj = ResourceManager.GetObject("S_MA_R_25", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MA_R_50 {
            get {
                object obj = ResourceManager.GetObject("S_MA_R_50", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MA_R_75 {
            get {
                object obj = ResourceManager.GetObject("S_MA_R_75", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MI_R_100 {
            get {
                object obj = ResourceManager.GetObject("S_MI_R_100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MI_R_25 {
            get {
                object obj = ResourceManager.GetObject("S_MI_R_25", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MI_R_50 {
            get {
                object obj = ResourceManager.GetObject("S_MI_R_50", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MI_R_75 {
            get {
                object obj = ResourceManager.GetObject("S_MI_R_75", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MO_R_100 {
            get {
                object obj = ResourceManager.GetObject("S_MO_R_100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MO_R_25 {
            get {
                object obj = ResourceManager.GetObject("S_MO_R_25", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MO_R_50 {
            get {
                object obj = ResourceManager.GetObject("S_MO_R_50", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_MO_R_75 {
            get {
                object obj = ResourceManager.GetObject("S_MO_R_75", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_NA_R_100 {
            get {
                object obj = ResourceManager.GetObject("S_NA_R_100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_NA_R_25 {
            get {
                object obj = ResourceManager.GetObject("S_NA_R_25", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_NA_R_50 {
            get {
                object obj = ResourceManager.GetObject("S_NA_R_50", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap S_NA_R_75 {
            get {
                object obj = ResourceManager.GetObject("S_NA_R_75", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Sifrant_Magistral {
            get {
                return ResourceManager.GetString("Sifrant_Magistral", resourceCulture);
            }
        }
        
        internal static byte[] sigov_ca {
            get {
                object obj = ResourceManager.GetObject("sigov_ca", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string TelecomExtensionTemplate {
            get {
                return ResourceManager.GetString("TelecomExtensionTemplate", resourceCulture);
            }
        }
        
        internal static string TelecomsTemplate {
            get {
                return ResourceManager.GetString("TelecomsTemplate", resourceCulture);
            }
        }
        
        internal static string ValidityDurationTemplate {
            get {
                return ResourceManager.GetString("ValidityDurationTemplate", resourceCulture);
            }
        }
        
        internal static byte[] vs_cs_ezdrav_si {
            get {
                object obj = ResourceManager.GetObject("vs_cs_ezdrav_si", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] vs_cs_ezdrav_si_2020 {
            get {
                object obj = ResourceManager.GetObject("vs_cs_ezdrav_si_2020", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] vs_test_cs_ezdrav_si {
            get {
                object obj = ResourceManager.GetObject("vs_test_cs_ezdrav_si", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] vs_test_cs_ezdrav_si_2020 {
            get {
                object obj = ResourceManager.GetObject("vs_test_cs_ezdrav_si_2020", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] ZZZS_CA {
            get {
                object obj = ResourceManager.GetObject("ZZZS_CA", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ZZZS_CA_G2 {
            get {
                object obj = ResourceManager.GetObject("ZZZS_CA_G2", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
