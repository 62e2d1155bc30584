// Client proxy of the eOrdering/eReferral service COSWebServicePublic.asmx, in the form wsdl.exe gives for its
// description (document/literal, namespace http://tempuri.org/): each operation sends the version and the XML text
// of a COS message, with the SecurityToken header, and returns the XML text of the answer.
namespace TALRITIX.eHealth.IK.COSWebService {
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="COSWebServicePublicSoap", Namespace="http://tempuri.org/")]
    public partial class CosWebServicePublic : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Holds the one header object that every operation in this class sends. All calls made
        /// through this instance share it, so a value set on it stays in force for each later call
        /// until the object is changed or replaced.
        /// </summary>
        private Services.eNarocanje.SecurityToken securityTokenHeaderField;
        
        /// <remarks>
        /// The header is there from the start, so that ReturnSignature can be set on it before a call.
        /// </remarks>
        public CosWebServicePublic() {
            // The endpoint address is read from the application settings once, at construction.
            // Invoke reads the current Url on every call, so assigning Url later sends all
            // following calls to the new address.
            this.Url = global::TALRITIX.eHealth.IK.Properties.Settings.Default.IKLib_COSWebService_COSWebServicePublic;
            // The token object starts with whatever values its own constructor gives it. A caller
            // that needs other values sets them on this instance or swaps in another object
            // through SecurityTokenHeader before calling an operation.
            this.securityTokenHeaderField = new Services.eNarocanje.SecurityToken();
        }
        
        /// <summary>
        /// Each SoapHeaderAttribute below names this member with the string "SecurityTokenHeader",
        /// and the framework finds it by that name through reflection. Renaming the property
        /// without changing every one of those strings breaks the header binding.
        /// </summary>
        public Services.eNarocanje.SecurityToken SecurityTokenHeader {
            get {
                // Returns the live object rather than a copy, so changes a caller makes to it go
                // straight into the header of the next request.
                return this.securityTokenHeaderField;
            }
            set {
                // After a swap, the framework reads the new object on each later call and no
                // longer reads the old one.
                this.securityTokenHeaderField = value;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetFreeSlotForProcedure", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetFreeSlotForProcedure(int version, string request) {
            // Invoke finds this method's SOAP metadata by the name string, so the string must
            // match the C# method name exactly. The array is matched to the parameters by
            // position, so its order must follow the signature: version, then request.
            object[] results = this.Invoke("GetFreeSlotForProcedure", new object[] {
                        version,
                        request});
            // Invoke returns the return value at index 0, followed by any out values. A SOAP fault
            // or a transport failure is thrown from Invoke as an exception, so this line runs only
            // when an answer arrived.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetPrereservationForProcedure", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPrereservationForProcedure(int version, string request) {
            // With the Wrapped style, the body element is named after the operation and its child
            // elements after the C# parameters. Renaming version or request here therefore changes
            // the element names sent on the wire.
            object[] results = this.Invoke("GetPrereservationForProcedure", new object[] {
                        version,
                        request});
            // The answer text is passed back as it is, with no parsing or checking. Reading the
            // COS answer message out of it is left to the caller.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/BookReservation", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string BookReservation(int version, string request) {
            // The SOAPAction sent with this request is the URI given in the
            // SoapDocumentMethodAttribute above. The string passed to Invoke only selects which
            // method's metadata is used.
            object[] results = this.Invoke("BookReservation", new object[] {
                        version,
                        request});
            // The cast works because the method's string return type tells the serializer to read
            // the result element as text, so results[0] holds a string or null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelReservation", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CancelReservation(int version, string request) {
            // version is an int, so it is always written into the message, even when it is zero.
            // It is passed through here without any range check.
            object[] results = this.Invoke("CancelReservation", new object[] {
                        version,
                        request});
            // There is no retry or fallback: if the call fails, Invoke has already thrown before
            // this line and the caller sees that exception.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAppointment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAppointment(int version, string request) {
            // Each call is synchronous: the calling thread waits here until the whole answer has
            // been read or the proxy's Timeout runs out, which throws a WebException.
            object[] results = this.Invoke("GetAppointment", new object[] {
                        version,
                        request});
            // A null return is passed on unchanged, so callers that parse the answer must allow
            // for it.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAppointmentsForPatient", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAppointmentsForPatient(int version, string request) {
            // request travels as the text content of a single XML element. Any markup inside the
            // COS message is escaped by the serializer rather than placed as child elements, and
            // the service gets the same characters back.
            object[] results = this.Invoke("GetAppointmentsForPatient", new object[] {
                        version,
                        request});
            // The whole answer comes back as one string, and the proxy does not split it into
            // separate items.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AppointmentCreatedForReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AppointmentCreatedForReferral(int version, string request) {
            // This call follows the same two-parameter pattern as the ones above: version and
            // request in signature order, with the header taken from SecurityTokenHeader.
            object[] results = this.Invoke("AppointmentCreatedForReferral", new object[] {
                        version,
                        request});
            // The result is returned unchanged, and any status inside the answer message is left
            // for the caller to interpret.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AppointmentRescheduled", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AppointmentRescheduled(int version, string request) {
            // As with every operation here, the token object sent is the one held at the moment of
            // the call, so a change made to it between calls takes effect here.
            object[] results = this.Invoke("AppointmentRescheduled", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelAppointmentForReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CancelAppointmentForReferral(int version, string request) {
            // The name string and the parameter order must be kept in step with the attribute and
            // signature above, or Invoke fails at run time and not at compile time.
            object[] results = this.Invoke("CancelAppointmentForReferral", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PatientAdmittedForReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string PatientAdmittedForReferral(int version, string request) {
            // Nothing here depends on earlier calls other than the shared header and Url. Each
            // call is a separate HTTP request, and the proxy keeps no answer between calls.
            object[] results = this.Invoke("PatientAdmittedForReferral", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelAdmissionForReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CancelAdmissionForReferral(int version, string request) {
            // The two-item array mirrors the two parameters. Adding a parameter to the signature
            // without adding it here misaligns the message.
            object[] results = this.Invoke("CancelAdmissionForReferral", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReferralUsed", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReferralUsed(int version, string request) {
            // Same request shape: version first, then the XML text of the COS message.
            object[] results = this.Invoke("ReferralUsed", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelReferralUsage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CancelReferralUsage(int version, string request) {
            // Only what the arguments hold and the current header are sent. No state from the
            // preceding call is carried into this message.
            object[] results = this.Invoke("CancelReferralUsage", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CancelReferral(int version, string request) {
            // This call also uses the two-parameter pattern, and failures surface as exceptions
            // from Invoke.
            object[] results = this.Invoke("CancelReferral", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetReferralList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetReferralList(int version, string request) {
            // The answer comes back as a single string, and no paging or splitting is done in the
            // proxy.
            object[] results = this.Invoke("GetReferralList", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetReferralPdf", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetReferralPdf(int version, string request) {
            // The return type is a string, so any binary content in the answer has to be carried
            // inside that text. The proxy hands it over without decoding it.
            object[] results = this.Invoke("GetReferralPdf", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetGuidelineForProcedure", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGuidelineForProcedure(int version, string request) {
            // The same positional and naming rules apply to this operation as to the others.
            object[] results = this.Invoke("GetGuidelineForProcedure", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateReferralValidity", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateReferralValidity(int version, string request) {
            // version and request are written in that order, and the serializer uses the parameter
            // names as element names.
            object[] results = this.Invoke("UpdateReferralValidity", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateReferralAttachment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateReferralAttachment(int version, string request) {
            // Whatever attachment content the request carries travels inside the request string.
            // This method has no separate byte parameter.
            object[] results = this.Invoke("CreateReferralAttachment", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateReferralAttachment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateReferralAttachment(int version, string request) {
            // The same two-item pattern applies. The answer is returned without inspection.
            object[] results = this.Invoke("UpdateReferralAttachment", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteReferralAttachment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DeleteReferralAttachment(int version, string request) {
            // The request is sent once, with no retry here if the connection fails.
            object[] results = this.Invoke("DeleteReferralAttachment", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetReferralAttachment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetReferralAttachment(int version, string request) {
            // Whatever attachment data the answer holds reaches the caller inside the returned
            // string.
            object[] results = this.Invoke("GetReferralAttachment", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetReferralAttachmentList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetReferralAttachmentList(int version, string request) {
            // The whole answer is one string, and splitting it is left to the caller.
            object[] results = this.Invoke("GetReferralAttachmentList", new object[] {
                        version,
                        request});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateReferral(int version, string referral, string request, out string referralXml) {
            // Three inputs are sent, with referral placed between version and request to match the
            // signature. Because the style is Wrapped, each one becomes a child element named
            // after its parameter.
            object[] results = this.Invoke("CreateReferral", new object[] {
                        version,
                        referral,
                        request});
            // The results hold the return value first and then the out parameters in declaration
            // order, so index 1 is the referralXml element of the answer. If the answer lacks that
            // element, referralXml is null even when index 0 carries text.
            referralXml = ((string)(results[1]));
            // The out parameter is assigned before the return, so the caller always gets both
            // values together from a call that did not throw.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateReferral(int version, string referral, string request, out string referralXml) {
            // UpdateReferral has the same shape as CreateReferral, so its array order and result
            // indexes follow the same rules.
            object[] results = this.Invoke("UpdateReferral", new object[] {
                        version,
                        referral,
                        request});
            // referralXml comes from index 1 and the answer text from index 0, exactly as in
            // CreateReferral.
            referralXml = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateReferralWithSign", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateReferralWithSign(int version, string referral, string request, out string referralXml) {
            // This call sends the same three items as UpdateReferral and differs only in the
            // operation name and SOAPAction.
            object[] results = this.Invoke("UpdateReferralWithSign", new object[] {
                        version,
                        referral,
                        request});
            // The referral XML returned here is the service's copy. The referral string passed in
            // is not modified.
            referralXml = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelReferralWithSign", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CancelReferralWithSign(int version, string request, out string referralXml) {
            // There is no referral input, so the array holds only two items, but the answer still
            // carries an out value that lands at index 1.
            object[] results = this.Invoke("CancelReferralWithSign", new object[] {
                        version,
                        request});
            // With a single out parameter, index 1 is the only other result, and referralXml is
            // set from it.
            referralXml = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetReferral", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetReferral(int version, string request, out string referralXml) {
            // The two inputs give the request shape of the plain operations, while the out value
            // makes the results look like those of CreateReferral.
            object[] results = this.Invoke("GetReferral", new object[] {
                        version,
                        request});
            // Both values come from one answer message. They are not fetched separately.
            referralXml = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SignDocument", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SignDocument(int version, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] signedDocument, string request) {
            // Because of the XmlElementAttribute DataType on the parameter, signedDocument is
            // written as base64 text inside its element. The bytes are encoded as they are, and no
            // signing happens in this method.
            object[] results = this.Invoke("SignDocument", new object[] {
                        version,
                        signedDocument,
                        request});
            // Only the answer string is returned. No out value is read, so the results array is
            // used only at index 0.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("SecurityTokenHeader")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SubmitCrossborderSlot", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SubmitCrossborderSlot(string request) {
            // This is the only operation without a version parameter, so its array holds a single
            // item. Sending a version here would not match the signature.
            object[] results = this.Invoke("SubmitCrossborderSlot", new object[] {
                        request});
            // The header from SecurityTokenHeader is still attached, as the attribute above shows.
            // The answer text is returned unchanged.
            return ((string)(results[0]));
        }
    }
}
