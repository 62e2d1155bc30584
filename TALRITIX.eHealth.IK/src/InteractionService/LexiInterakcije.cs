namespace TALRITIX.eHealth.IK.InteractionService {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    
    
    /// <summary>
    /// Client of the drug-knowledge web service LexiInterakcije.asmx (interactions, contraindications, WADA).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LexiInterakcijeSoap", Namespace="http://tempuri.org/")]
    public partial class LexiInterakcije : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public LexiInterakcije() {
            this.Url = global::TALRITIX.eHealth.IK.Properties.Settings.Default.IKLib_InteractionService_LexiInterakcije;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AnalizaInterakcijZdravilInUcinkovin", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rezultat AnalizaInterakcijZdravilInUcinkovin(string clientId, int stopnjaMonografije, string podatki) {
            object[] results = this.Invoke("AnalizaInterakcijZdravilInUcinkovin", new object[] {
                        clientId,
                        stopnjaMonografije,
                        podatki});
            return ((Rezultat)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AnalizaInterakcijZdravilInUcinkovin2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rezultat AnalizaInterakcijZdravilInUcinkovin2(string clientId, int tipInterakcije, int stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, string podatki) {
            object[] results = this.Invoke("AnalizaInterakcijZdravilInUcinkovin2", new object[] {
                        clientId,
                        tipInterakcije,
                        stopnjaMonografije,
                        resnost,
                        ravenDokumentacije,
                        obravnava,
                        nastop,
                        podatki});
            return ((Rezultat)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Kontraindikacije", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rezultat Kontraindikacije(string clientId, string zdravila, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> datumRojstva, int starostStopnja, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> pricakovanDatumRojstva, int spol, int spolStopnja, int nosecnost, int nosecnostStopnja, int dojenje, int dojenjeStopnja, int infoZdravila) {
            object[] results = this.Invoke("Kontraindikacije", new object[] {
                        clientId,
                        zdravila,
                        datumRojstva,
                        starostStopnja,
                        pricakovanDatumRojstva,
                        spol,
                        spolStopnja,
                        nosecnost,
                        nosecnostStopnja,
                        dojenje,
                        dojenjeStopnja,
                        infoZdravila});
            return ((Rezultat)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PridobiDokumentZaId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rezultat PridobiDokumentZaId(string clientId, string dokumentId) {
            object[] results = this.Invoke("PridobiDokumentZaId", new object[] {
                        clientId,
                        dokumentId});
            return ((Rezultat)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Wada", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rezultat Wada(string clientId, string[] sifreZdravil) {
            object[] results = this.Invoke("Wada", new object[] {
                        clientId,
                        sifreZdravil});
            return ((Rezultat)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Rezultat {
        /// <remarks/>
        public Opombe Opombe;
        
        /// <remarks/>
        public Analiza Analiza;
        
        /// <remarks/>
        public WadaItem[] Zdravila;
        
        /// <remarks/>
        public Kontraindikacije[] KontraindikacijeList;
        
        /// <remarks/>
        public string Dokument;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Opombe {
        /// <remarks/>
        public string Sporocila;
        
        /// <remarks/>
        public Zdravilo[] SifreZdravilBrezGenericIid;
        
        /// <remarks/>
        public string IdTransakcije;
        
        /// <remarks/>
        public Status Status;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Status {
        /// <remarks/>
        public int ID;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Zdravilo {
        /// <remarks/>
        public string cbzSifra;
        
        /// <remarks/>
        public string cbzNaziv;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Analiza {
        /// <remarks/>
        public interactPair[] interactPairList;
        
        /// <remarks/>
        public interactPairAndContent[] interactPairListAndContent;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class interactPairAndContent {
        /// <remarks/>
        public interactPair[] interactPairList;
        
        /// <remarks/>
        public interactMonograph[] interactMonographList;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class interactPair {
        /// <remarks/>
        public item1 item1;
        
        /// <remarks/>
        public item2 item2;
        
        /// <remarks/>
        public string riskRating;
        
        /// <remarks/>
        public string docId;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class item1 {
        /// <remarks/>
        public string cbzSifra;
        
        /// <remarks/>
        public string name;
        
        /// <remarks/>
        public string genericId;
        
        /// <remarks/>
        public string globalId;
        
        /// <remarks/>
        public string brandId;
        
        /// <remarks/>
        public string cbzNaziv;
        
        /// <remarks/>
        public PripravekModel Pripravek;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class item2 {
        /// <remarks/>
        public string cbzSifra;
        
        /// <remarks/>
        public string name;
        
        /// <remarks/>
        public string genericId;
        
        /// <remarks/>
        public string globalId;
        
        /// <remarks/>
        public string brandId;
        
        /// <remarks/>
        public string cbzNaziv;
        
        /// <remarks/>
        public PripravekModel Pripravek;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class PripravekModel {
        /// <remarks/>
        public byte FarmacevtskaOblikaID;
        
        /// <remarks/>
        public string FarmacevtskaOblika;
        
        /// <remarks/>
        public UcinkovinaModel[] Ucinkovine;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UcinkovinaModel {
        /// <remarks/>
        public ushort UcinkovinaID;
        
        /// <remarks/>
        public string UcinkovinaNaziv;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class interactMonograph {
        /// <remarks/>
        public interactMonographFields[] interactMonographFields;
        
        /// <remarks/>
        public string documentId;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class interactMonographFields {
        /// <remarks/>
        public monographField title;
        
        /// <remarks/>
        public monographField summary;
        
        /// <remarks/>
        public monographField risk;
        
        /// <remarks/>
        public monographField severity;
        
        /// <remarks/>
        public monographField reliability;
        
        /// <remarks/>
        public monographField onset;
        
        /// <remarks/>
        public monographField management;
        
        /// <remarks/>
        public monographField discussion;
        
        /// <remarks/>
        public monographField footnotes;
        
        /// <remarks/>
        public monographField members;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class monographField {
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class WadaItem {
        /// <remarks/>
        public string Code;
        
        /// <remarks/>
        public string CBZCode;
        
        /// <remarks/>
        public string Status;
        
        /// <remarks/>
        public string Kind;
        
        /// <remarks/>
        public string Alert;
        
        /// <remarks/>
        public string AlertClass;
        
        /// <remarks/>
        public string AllowedOutOfCompetition;
        
        /// <remarks/>
        public string ProfessionalMonograph;
        
        /// <remarks/>
        public Severity Severity;
        
        /// <remarks/>
        public Substance Substance;
        
        /// <remarks/>
        public ListSection ListSection;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Severity {
        /// <remarks/>
        public string Level;
        
        /// <remarks/>
        public string Code;
        
        /// <remarks/>
        public string Name;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Substance {
        /// <remarks/>
        public string Type;
        
        /// <remarks/>
        public string Code;
        
        /// <remarks/>
        public string Name;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ListSection {
        /// <remarks/>
        public string Code;
        
        /// <remarks/>
        public string Name;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Kontraindikacije {
        /// <remarks/>
        public string CbzSifra;
        
        /// <remarks/>
        public string Naziv;
        
        /// <remarks/>
        public Nosecnost[] NosecnostList;
        
        /// <remarks/>
        public Dojenje[] DojenjeList;
        
        /// <remarks/>
        public Starost[] StarostList;
        
        /// <remarks/>
        public Spol[] SpolList;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Nosecnost {
        /// <remarks/>
        public string Odgovor;
        
        /// <remarks/>
        public string Stopnja;
        
        /// <remarks/>
        public string Monograph;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Dojenje {
        /// <remarks/>
        public string Odgovor;
        
        /// <remarks/>
        public string Stopnja;
        
        /// <remarks/>
        public string Monograph;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Starost {
        /// <remarks/>
        public string Odgovor;
        
        /// <remarks/>
        public string Stopnja;
        
        /// <remarks/>
        public string Monograph;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Spol {
        /// <remarks/>
        public string Odgovor;
        
        /// <remarks/>
        public string Stopnja;
        
        /// <remarks/>
        public string Monograph;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AnalizaInterakcijZdravilCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal AnalizaInterakcijZdravilCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AnalizaInterakcijZdravilInUcinkovin2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AnalizaInterakcijZdravilInUcinkovin2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Rezultat Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Rezultat)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AnalizaInterakcijZdravilInUcinkovinCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AnalizaInterakcijZdravilInUcinkovinCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Rezultat Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Rezultat)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AnalizaInterakcijZdravilStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal AnalizaInterakcijZdravilStringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AnalizaInterakcijZdravilStringPBCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal AnalizaInterakcijZdravilStringPBCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HelloWorldCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal HelloWorldCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class KontraindikacijeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal KontraindikacijeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Rezultat Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Rezultat)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class KontraindikacijeStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal KontraindikacijeStringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PridobiDokumentZaIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PridobiDokumentZaIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Rezultat Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Rezultat)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TestArrayCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal TestArrayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TestStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal TestStringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class WadaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal WadaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Rezultat Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Rezultat)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class WadaTestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal WadaTestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}
