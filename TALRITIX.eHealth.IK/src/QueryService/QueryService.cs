namespace TALRITIX.eHealth.IK.QueryService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="queryServiceSoapBinding", Namespace="http://www.mz.gov.si/eprescription")]
    public partial class queryService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private Services.SecurityToken securityTokenHeaderField = new Services.SecurityToken();
        
        /// <remarks/>
        public queryService() {
        }
        
        /// <remarks/>
        public Services.SecurityToken SecurityTokenHeader {
            get {
                return this.securityTokenHeaderField;
            }
            set {
                this.securityTokenHeaderField = value;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("customQuery", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("customQueryResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string customQuery([System.Xml.Serialization.XmlElementAttribute("customQueryRequest", Namespace="http://www.mz.gov.si/eprescription")] string queryRequest) {
            object[] results = this.Invoke("customQuery", new object[] {
                        queryRequest});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("customQueryExtended", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("customQueryExtendedResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string customQueryExtended([System.Xml.Serialization.XmlElementAttribute("customQueryExtendedRequest", Namespace="http://www.mz.gov.si/eprescription")] string queryRequest) {
            object[] results = this.Invoke("customQueryExtended", new object[] {
                        queryRequest});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("queryDispenseById", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("queryDispenseByIdResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public PrescriptionInfo queryDispenseById([System.Xml.Serialization.XmlElementAttribute("queryDispenseByIdRequest", Namespace="http://www.mz.gov.si/eprescription")] string queryRequest) {
            object[] results = this.Invoke("queryDispenseById", new object[] {
                        queryRequest});
            return ((PrescriptionInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("queryDispenseByItemId", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("queryDispenseByItemIdResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public PrescriptionInfo queryDispenseByItemId([System.Xml.Serialization.XmlElementAttribute("queryDispenseByItemIdRequest", Namespace="http://www.mz.gov.si/eprescription")] string queryRequest) {
            object[] results = this.Invoke("queryDispenseByItemId", new object[] {
                        queryRequest});
            return ((PrescriptionInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("queryPrescriptionByGeneratedId", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("queryPrescriptionByGeneratedIdResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public PrescriptionInfo queryPrescriptionByGeneratedId([System.Xml.Serialization.XmlElementAttribute("queryPrescriptionByGeneratedIdRequest", Namespace="http://www.mz.gov.si/eprescription")] string queryRequest) {
            object[] results = this.Invoke("queryPrescriptionByGeneratedId", new object[] {
                        queryRequest});
            return ((PrescriptionInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("queryPrescriptionById", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("queryPrescriptionByIdResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public PrescriptionInfo queryPrescriptionById([System.Xml.Serialization.XmlElementAttribute("queryPrescriptionByIdRequest", Namespace="http://www.mz.gov.si/eprescription")] string queryRequest) {
            object[] results = this.Invoke("queryPrescriptionById", new object[] {
                        queryRequest});
            return ((PrescriptionInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("queryPrescriptionByItemId", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("queryPrescriptionByItemIdResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public PrescriptionInfo queryPrescriptionByItemId([System.Xml.Serialization.XmlElementAttribute("queryPrescriptionByItemIdRequest", Namespace="http://www.mz.gov.si/eprescription")] string queryRequest) {
            object[] results = this.Invoke("queryPrescriptionByItemId", new object[] {
                        queryRequest});
            return ((PrescriptionInfo)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ping", RequestNamespace="http://www.mz.gov.si/eprescription", ResponseNamespace="http://www.mz.gov.si/eprescription", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ping() {
            object[] results = this.Invoke("ping", new object[0]);
            return ((string)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class PrescriptionInfo {
        
        private string cdaField;
        
        private string cdaSignatureField;
        
        private PrescriptionMetadata prescriptionMetadataField;
        
        /// <remarks/>
        public string cda {
            get {
                return this.cdaField;
            }
            set {
                this.cdaField = value;
            }
        }
        
        /// <remarks/>
        public string cdaSignature {
            get {
                return this.cdaSignatureField;
            }
            set {
                this.cdaSignatureField = value;
            }
        }
        
        /// <remarks/>
        public PrescriptionMetadata PrescriptionMetadata {
            get {
                return this.prescriptionMetadataField;
            }
            set {
                this.prescriptionMetadataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class PrescriptionMetadata {
        
        private PrescriptionItemMetadata[] itemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public PrescriptionItemMetadata[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class PrescriptionItemMetadata {
        
        private string itemIdField;
        
        private string statusField;
        
        private System.DateTime validUntilField;
        
        private int remainingRepeatsField;
        
        private string revocationReasonField;
        
        /// <remarks/>
        public string itemId {
            get {
                return this.itemIdField;
            }
            set {
                this.itemIdField = value;
            }
        }
        
        /// <remarks/>
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime validUntil {
            get {
                return this.validUntilField;
            }
            set {
                this.validUntilField = value;
            }
        }
        
        /// <remarks/>
        public int remainingRepeats {
            get {
                return this.remainingRepeatsField;
            }
            set {
                this.remainingRepeatsField = value;
            }
        }
        
        /// <remarks/>
        public string revocationReason {
            get {
                return this.revocationReasonField;
            }
            set {
                this.revocationReasonField = value;
            }
        }
    }
}
