namespace TALRITIX.eHealth.IK.conversationService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="conversationServiceSoapBinding", Namespace="http://www.mz.gov.si/eprescription")]
    public partial class conversationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private Services.SecurityToken securityTokenHeaderField = new Services.SecurityToken();
        
        /// <remarks/>
        public conversationService() {
            this.Url = global::TALRITIX.eHealth.IK.Properties.Settings.Default.IKLib_conversationService_conversationService;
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("newConversation", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("newConversationResponse", Namespace="http://www.mz.gov.si/eprescription")]
        public string newConversation([System.Xml.Serialization.XmlElementAttribute("newConversationRequest", Namespace="http://www.mz.gov.si/eprescription")] ConversationRequestType conversationRequest) {
            object[] results = this.Invoke("newConversation", new object[] {
                        conversationRequest});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("searchConversations", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("searchConversationsResponse", Namespace="http://www.mz.gov.si/eprescription")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("conversation", IsNullable=false)]
        public ConversationRecordType[] searchConversations([System.Xml.Serialization.XmlElementAttribute("searchConversationsRequest", Namespace="http://www.mz.gov.si/eprescription")] ConversationSearchType conversationSearchRequest) {
            object[] results = this.Invoke("searchConversations", new object[] {
                        conversationSearchRequest});
            return ((ConversationRecordType[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("searchSystemMessages", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("searchSystemMessagesResponse", Namespace="http://www.mz.gov.si/eprescription")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("systemMessage", IsNullable=false)]
        public SystemMessageRecordType[] searchSystemMessages([System.Xml.Serialization.XmlElementAttribute("searchSystemMessagesRequest", Namespace="http://www.mz.gov.si/eprescription")] SystemMessagesSearchType systemMessagesSearchRequest) {
            object[] results = this.Invoke("searchSystemMessages", new object[] {
                        systemMessagesSearchRequest});
            return ((SystemMessageRecordType[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("markSystemMessagesAsRead", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("markSystemMessagesAsReadResponse", Namespace="http://www.mz.gov.si/eprescription")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("systemMessage", IsNullable=false)]
        public SystemMessageRecordType[] markSystemMessagesAsRead([System.Xml.Serialization.XmlElementAttribute("markSystemMessagesAsReadRequest", Namespace="http://www.mz.gov.si/eprescription")] SystemMessagesSearchType systemMessagesSearchRequest) {
            object[] results = this.Invoke("markSystemMessagesAsRead", new object[] {
                        systemMessagesSearchRequest});
            return ((SystemMessageRecordType[])(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class ConversationRequestType {
        
        private string bpiOrganizacijaField;
        
        private string organizacijaImeField;
        
        private string bpiOsebaField;
        
        private string osebaImeField;
        
        private System.DateTime datumField;
        
        private string idPredpisaField;
        
        private string sporociloField;
        
        private ConversationRequestTypeTipPosiljatelja tipPosiljateljaField;
        
        /// <remarks/>
        public string bpiOrganizacija {
            get {
                return this.bpiOrganizacijaField;
            }
            set {
                this.bpiOrganizacijaField = value;
            }
        }
        
        /// <remarks/>
        public string organizacijaIme {
            get {
                return this.organizacijaImeField;
            }
            set {
                this.organizacijaImeField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOseba {
            get {
                return this.bpiOsebaField;
            }
            set {
                this.bpiOsebaField = value;
            }
        }
        
        /// <remarks/>
        public string osebaIme {
            get {
                return this.osebaImeField;
            }
            set {
                this.osebaImeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datum {
            get {
                return this.datumField;
            }
            set {
                this.datumField = value;
            }
        }
        
        /// <remarks/>
        public string idPredpisa {
            get {
                return this.idPredpisaField;
            }
            set {
                this.idPredpisaField = value;
            }
        }
        
        /// <remarks/>
        public string sporocilo {
            get {
                return this.sporociloField;
            }
            set {
                this.sporociloField = value;
            }
        }
        
        /// <remarks/>
        public ConversationRequestTypeTipPosiljatelja tipPosiljatelja {
            get {
                return this.tipPosiljateljaField;
            }
            set {
                this.tipPosiljateljaField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mz.gov.si/eprescription")]
    public enum ConversationRequestTypeTipPosiljatelja {
        
        /// <remarks/>
        ZDRAVNIK,
        
        /// <remarks/>
        FARMACEVT,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class ConversationSearchType {
        
        private string idPredpisaField;
        
        private string idPacientaField;
        
        private string bpiOsebaField;
        
        private string bpiOrganizacijaField;
        
        private System.DateTime datumOdField;
        
        private bool datumOdSpecifiedField;
        
        private System.DateTime datumDoField;
        
        private bool datumDoSpecifiedField;
        
        private System.DateTime datumCasOdField;
        
        private bool datumCasOdSpecifiedField;
        
        private System.DateTime datumCasDoField;
        
        private bool datumCasDoSpecifiedField;
        
        private ConversationSearchTypeStatus statusField;
        
        private bool statusSpecifiedField;
        
        /// <remarks/>
        public string idPredpisa {
            get {
                return this.idPredpisaField;
            }
            set {
                this.idPredpisaField = value;
            }
        }
        
        /// <remarks/>
        public string idPacienta {
            get {
                return this.idPacientaField;
            }
            set {
                this.idPacientaField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOseba {
            get {
                return this.bpiOsebaField;
            }
            set {
                this.bpiOsebaField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOrganizacija {
            get {
                return this.bpiOrganizacijaField;
            }
            set {
                this.bpiOrganizacijaField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumOd {
            get {
                return this.datumOdField;
            }
            set {
                this.datumOdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumOdSpecified {
            get {
                return this.datumOdSpecifiedField;
            }
            set {
                this.datumOdSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumDo {
            get {
                return this.datumDoField;
            }
            set {
                this.datumDoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumDoSpecified {
            get {
                return this.datumDoSpecifiedField;
            }
            set {
                this.datumDoSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumCasOd {
            get {
                return this.datumCasOdField;
            }
            set {
                this.datumCasOdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumCasOdSpecified {
            get {
                return this.datumCasOdSpecifiedField;
            }
            set {
                this.datumCasOdSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumCasDo {
            get {
                return this.datumCasDoField;
            }
            set {
                this.datumCasDoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumCasDoSpecified {
            get {
                return this.datumCasDoSpecifiedField;
            }
            set {
                this.datumCasDoSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public ConversationSearchTypeStatus status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusSpecified {
            get {
                return this.statusSpecifiedField;
            }
            set {
                this.statusSpecifiedField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mz.gov.si/eprescription")]
    public enum ConversationSearchTypeStatus {
        
        /// <remarks/>
        ODGOVORJENO,
        
        /// <remarks/>
        CAKAJOC_NA_ODGOVOR,
        
        /// <remarks/>
        BREZ_PODATKA,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class SystemMessagesSearchType {
        
        private string idPredpisaField;
        
        private string idPacientaField;
        
        private string bpiOsebaField;
        
        private string bpiOrganizacijaField;
        
        private System.DateTime datumOdField;
        
        private bool datumOdSpecifiedField;
        
        private System.DateTime datumDoField;
        
        private System.DateTime datumCasOdField;
        
        private bool datumCasOdSpecifiedField;
        
        private System.DateTime datumCasDoField;
        
        /// <remarks/>
        public string idPredpisa {
            get {
                return this.idPredpisaField;
            }
            set {
                this.idPredpisaField = value;
            }
        }
        
        /// <remarks/>
        public string idPacienta {
            get {
                return this.idPacientaField;
            }
            set {
                this.idPacientaField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOseba {
            get {
                return this.bpiOsebaField;
            }
            set {
                this.bpiOsebaField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOrganizacija {
            get {
                return this.bpiOrganizacijaField;
            }
            set {
                this.bpiOrganizacijaField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumOd {
            get {
                return this.datumOdField;
            }
            set {
                this.datumOdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumOdSpecified {
            get {
                return this.datumOdSpecifiedField;
            }
            set {
                this.datumOdSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumDo {
            get {
                return this.datumDoField;
            }
            set {
                this.datumDoField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumCasOd {
            get {
                return this.datumCasOdField;
            }
            set {
                this.datumCasOdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumCasOdSpecified {
            get {
                return this.datumCasOdSpecifiedField;
            }
            set {
                this.datumCasOdSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datumCasDo {
            get {
                return this.datumCasDoField;
            }
            set {
                this.datumCasDoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class ConversationRecordType {
        
        private string idPredpisaField;
        
        private string idPacientaField;
        
        private string imePacientaField;
        
        private string bpiOsebaField;
        
        private string osebaImeField;
        
        private string bpiOrganizacijaField;
        
        private string organizacijaImeField;
        
        private System.DateTime datumField;
        
        private string sporociloField;
        
        private ConversationSearchTypeStatus statusField;
        
        /// <remarks/>
        public string idPredpisa {
            get {
                return this.idPredpisaField;
            }
            set {
                this.idPredpisaField = value;
            }
        }
        
        /// <remarks/>
        public string idPacienta {
            get {
                return this.idPacientaField;
            }
            set {
                this.idPacientaField = value;
            }
        }
        
        /// <remarks/>
        public string imePacienta {
            get {
                return this.imePacientaField;
            }
            set {
                this.imePacientaField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOseba {
            get {
                return this.bpiOsebaField;
            }
            set {
                this.bpiOsebaField = value;
            }
        }
        
        /// <remarks/>
        public string osebaIme {
            get {
                return this.osebaImeField;
            }
            set {
                this.osebaImeField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOrganizacija {
            get {
                return this.bpiOrganizacijaField;
            }
            set {
                this.bpiOrganizacijaField = value;
            }
        }
        
        /// <remarks/>
        public string organizacijaIme {
            get {
                return this.organizacijaImeField;
            }
            set {
                this.organizacijaImeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datum {
            get {
                return this.datumField;
            }
            set {
                this.datumField = value;
            }
        }
        
        /// <remarks/>
        public string sporocilo {
            get {
                return this.sporociloField;
            }
            set {
                this.sporociloField = value;
            }
        }
        
        /// <remarks/>
        public ConversationSearchTypeStatus status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mz.gov.si/eprescription")]
    public partial class SystemMessageRecordType {
        
        private string idPredpisaField;
        
        private string idPacientaField;
        
        private string imePacientaField;
        
        private string bpiOsebaField;
        
        private string osebaImeField;
        
        private string bpiOrganizacijaField;
        
        private string organizacijaImeField;
        
        private System.DateTime datumField;
        
        private string sporociloField;
        
        private bool prebranoField;
        
        /// <remarks/>
        public string idPredpisa {
            get {
                return this.idPredpisaField;
            }
            set {
                this.idPredpisaField = value;
            }
        }
        
        /// <remarks/>
        public string idPacienta {
            get {
                return this.idPacientaField;
            }
            set {
                this.idPacientaField = value;
            }
        }
        
        /// <remarks/>
        public string imePacienta {
            get {
                return this.imePacientaField;
            }
            set {
                this.imePacientaField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOseba {
            get {
                return this.bpiOsebaField;
            }
            set {
                this.bpiOsebaField = value;
            }
        }
        
        /// <remarks/>
        public string osebaIme {
            get {
                return this.osebaImeField;
            }
            set {
                this.osebaImeField = value;
            }
        }
        
        /// <remarks/>
        public string bpiOrganizacija {
            get {
                return this.bpiOrganizacijaField;
            }
            set {
                this.bpiOrganizacijaField = value;
            }
        }
        
        /// <remarks/>
        public string organizacijaIme {
            get {
                return this.organizacijaImeField;
            }
            set {
                this.organizacijaImeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime datum {
            get {
                return this.datumField;
            }
            set {
                this.datumField = value;
            }
        }
        
        /// <remarks/>
        public string sporocilo {
            get {
                return this.sporociloField;
            }
            set {
                this.sporociloField = value;
            }
        }
        
        /// <remarks/>
        public bool prebrano {
            get {
                return this.prebranoField;
            }
            set {
                this.prebranoField = value;
            }
        }
    }
}
