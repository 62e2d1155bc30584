namespace TALRITIX.eHealth.IK.PrescribeService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="prescribeServiceSoapBinding", Namespace="http://www.mz.gov.si/eprescription")]
    public partial class prescribeService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private Services.SecurityToken securityTokenHeaderField = new Services.SecurityToken();
        
        /// <remarks/>
        public prescribeService() {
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("preparePrescriptionOperation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("preparePrescriptionResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public CDAWrapper preparePrescriptionOperation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] string preparePrescriptionRequest) {
            object[] results = this.Invoke("preparePrescriptionOperation", new object[] {
                        preparePrescriptionRequest});
            return ((CDAWrapper)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prescribeWithSignatureOperation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("prescribeWithSignatureResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string prescribeWithSignatureOperation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] DocWithSignatureParamsType prescribeWithSignatureRequest) {
            object[] results = this.Invoke("prescribeWithSignatureOperation", new object[] {
                        prescribeWithSignatureRequest});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("cancelPrescriptionOperation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("cancelPrescriptionResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string cancelPrescriptionOperation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] DocWithSignatureParamsType cancelPrescriptionRequest) {
            object[] results = this.Invoke("cancelPrescriptionOperation", new object[] {
                        cancelPrescriptionRequest});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("rejectPrescriptionOperation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("rejectPrescriptionResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string rejectPrescriptionOperation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] DocWithSignatureParamsType rejectPrescriptionRequest) {
            object[] results = this.Invoke("rejectPrescriptionOperation", new object[] {
                        rejectPrescriptionRequest});
            return ((string)(results[0]));
        }
    }
}
