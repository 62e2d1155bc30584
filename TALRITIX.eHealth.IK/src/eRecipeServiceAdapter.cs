namespace TALRITIX.eHealth.IK
{
    using System;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class CDAWrapper {
        
        private string cdadocumentField;
        
        private WarningType[] warningField;
        
        /// <remarks/>
        public string cdadocument {
            get {
                return this.cdadocumentField;
            }
            set {
                this.cdadocumentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("warning")]
        public WarningType[] warning {
            get {
                return this.warningField;
            }
            set {
                this.warningField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class DocWithSignatureParamsType {
        
        private string cdaDocumentField;
        
        private byte[] signatureField;
        
        /// <remarks/>
        public string cdaDocument {
            get {
                return this.cdaDocumentField;
            }
            set {
                this.cdaDocumentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] signature {
            get {
                return this.signatureField;
            }
            set {
                this.signatureField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class WarningType {
        
        private string faultcodeField;
        
        private WarningTypeFaulttype faulttypeField;
        
        private object medicineidField;
        
        private string faultstringField;
        
        /// <remarks/>
        public string faultcode {
            get {
                return this.faultcodeField;
            }
            set {
                this.faultcodeField = value;
            }
        }
        
        /// <remarks/>
        public WarningTypeFaulttype faulttype {
            get {
                return this.faulttypeField;
            }
            set {
                this.faulttypeField = value;
            }
        }
        
        /// <remarks/>
        public object medicineid {
            get {
                return this.medicineidField;
            }
            set {
                this.medicineidField = value;
            }
        }
        
        /// <remarks/>
        public string faultstring {
            get {
                return this.faultstringField;
            }
            set {
                this.faultstringField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mz.gov.si/eprescription")]
    public enum WarningTypeFaulttype {
        
        /// <remarks/>
        W,
        
        /// <remarks/>
        E,
    }
}
