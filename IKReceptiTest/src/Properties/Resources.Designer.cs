namespace IKReceptiTest.Properties {
    /// <summary>
    ///   Razredi, močno s tipom, za iskanje virov po lokalizaciji itd.
    /// </summary>
    // Ta razred je bil samodejno ustvarjen s programom StronglyTypedResourceBuilder
    // s pomočjo orodja, kot je ResGen ali Visual Studio.
    // Če želite dodati ali odstraniti član, uredite datoteko .ResX in nato znova zaženite program ResGen
    // z možnostjo /str ali pa znova zgradite projekt VS.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IKReceptiTest.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Preglasi lastnost trenutnega niti CurrentUICulture za vse
        ///   iskanja virov s pomočjo tega razreda za močno tipizirane vire.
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
        
        internal static byte[] finca {
            get {
                object obj = ResourceManager.GetObject("finca", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] sigov_ca {
            get {
                object obj = ResourceManager.GetObject("sigov_ca", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
