namespace TALRITIX.eHealth.IK.DispenseService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="dispenseServiceSoapBinding", Namespace="http://www.mz.gov.si/eprescription")]
    public partial class dispenseService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private Services.SecurityToken securityTokenHeaderField = new Services.SecurityToken();
        
        /// <remarks/>
        public dispenseService() {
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("nextDispenseId", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("nextIdResponseElement", Namespace="http://www.mz.gov.si/eprescription")]
        public string nextDispenseId([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] string nextIdRequestElement) {
            object[] results = this.Invoke("nextDispenseId", new object[] {
                        nextIdRequestElement});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("prepareDispenseOperation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("prepareDispenseResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public CDAWrapper prepareDispenseOperation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] string prepareDispenseRequest) {
            object[] results = this.Invoke("prepareDispenseOperation", new object[] {
                        prepareDispenseRequest});
            return ((CDAWrapper)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("dispenseWithSignatureOperation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("dispenseWithSignatureResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string dispenseWithSignatureOperation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] DocWithSignatureParamsType dispenseWithSignatureRequest) {
            object[] results = this.Invoke("dispenseWithSignatureOperation", new object[] {
                        dispenseWithSignatureRequest});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("cancelDispenseOperation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("cancelDispenseResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string cancelDispenseOperation([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mz.gov.si/eprescription")] DocWithSignatureParamsType cancelDispenseRequest) {
            object[] results = this.Invoke("cancelDispenseOperation", new object[] {
                        cancelDispenseRequest});
            return ((string)(results[0]));
        }
    }
}
