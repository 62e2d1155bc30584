// Messages of the eOrdering/eReferral service (COSWebServicePublic): each request and response travels as the XML text
// of one of these classes (root element = class name, no namespace, unqualified elements), like those in Reference.cs.
using System;
using System.Xml.Serialization;
using TALRITIX.eHealth.IK.Model.External.Messages;

/// <summary>Outcome carried by most responses.</summary>
public class COSResponse
{
    /// <summary>
    /// Base-class members are serialized before the members of a derived class, so these three come
    /// first in every response deriving from COSResponse. A missing element leaves FailureReason
    /// and ErrorCode null and IsSuccessful false.
    /// </summary>
    public string FailureReason { get; set; }
    public bool IsSuccessful { get; set; }
    public string ErrorCode { get; set; }
}

/// <summary>Outcome with the XDS handle of the document written.</summary>
public class COSDocumentResponse : COSResponse
{
    /// <summary>
    /// The three handle parts together identify the stored document. SignDocumentRequest declares
    /// the same three names, so a document response can be copied into a signing request field by
    /// field.
    /// </summary>
    public string XdsDocumentHandleId { get; set; }
    public string XdsDocumentHandleUniqueId { get; set; }
    public string XdsDocumentHandleRepositoryUniqueId { get; set; }
}

/// <summary>Fields every referral message starts with.</summary>
public class COSReferralRequest
{
    /// <summary>
    /// Derived referral requests inherit these fields, and the serializer writes them ahead of each
    /// derived class's own fields.
    /// </summary>
    public string ApiKey { get; set; }
    public string HealthcareProviderIndex { get; set; }
    public string ReferralUniqueIdentifier { get; set; }
    public string HealthcareProviderSpecificIndex { get; set; }
}

/// <summary>Patient, address and slot fields shared by the booking and visit messages.</summary>
public class COSAppointmentRequest
{
    /// <summary>
    /// Derived booking and visit requests write all of these before their own fields. Null strings
    /// are left out, while ControlExam and PatientBirthDate, being value types without a Specified
    /// flag, are always written.
    /// </summary>
    public string ApiKey { get; set; }
    public string BookerIdentifier { get; set; }
    public string CityName { get; set; }
    public string CityPostalCode { get; set; }
    public bool ControlExam { get; set; }
    public string DistrictCode { get; set; }
    public string HOSIdentifier { get; set; }
    public string HealthcareProviderIndex { get; set; }
    public string MedicalFacilityCode { get; set; }
    public string MedicalProcedureCode { get; set; }
    public string OfficeNotes { get; set; }
    public string OfficePhone { get; set; }
    /// <summary>
    /// DataType date writes only year, month and day and drops the time of day. An unset value goes
    /// out as DateTime.MinValue.
    /// </summary>
    [XmlElement(DataType = "date")]
    public DateTime PatientBirthDate { get; set; }
    public string PatientEMail { get; set; }
    public string PatientInsuranceIdentifier { get; set; }
    public string PatientMobile { get; set; }
    public string PatientName { get; set; }
    public string PatientPhone { get; set; }
    public string PatientSex { get; set; }
    public string PatientSurname { get; set; }
    public string PatientUniqueIdentifier { get; set; }
    public string ReferralDiagnosis { get; set; }
    public string ReferralUniqueIdentifier { get; set; }
    public string ResponseCode { get; set; }
    public string StreetName { get; set; }
    public string StreetNumber { get; set; }
    public string UrgencyTypeCode { get; set; }
}

#region Free slots and pre-reservation

/// <summary>
/// An empty-namespace XmlRoot makes the root element the bare class name. AnonymousType keeps the
/// type from appearing as a named type in a generated schema.
/// </summary>
[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class FreeSlotForProcedureRequest
{
    public string MedicalProcedureCode { get; set; }
    public string RegionCode { get; set; }
    public string UrgencyTypeCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class ArrayOfFreeSlotForProcedureResponse
{
    /// <summary>
    /// XmlElement on an array drops the wrapping element: each slot is a
    /// FreeSlotForProcedureResponse element directly under the ArrayOf root.
    /// </summary>
    [XmlElement("FreeSlotForProcedureResponse")]
    public FreeSlotForProcedureResponse[] FreeSlotForProcedureResponse { get; set; }
}

/// <summary>
/// Without XmlRoot, this type appears only as an array item, and its element name comes from the
/// XmlElement on that array.
/// </summary>
[Serializable, XmlType(AnonymousType = true)]
public class FreeSlotForProcedureResponse
{
    public string MedicalFacilityId { get; set; }
    public string MedicalFacilityCode { get; set; }
    public string MedicalFacilityName { get; set; }
    public string MedicalFacilityAddress { get; set; }
    public string OfficeWebAddress { get; set; }
    /// <summary>
    /// The element name is the property name, so this spelling must stay as it is to match the
    /// incoming XML.
    /// </summary>
    public string OfficeBussinessHours { get; set; }
    public string OfficeEMail { get; set; }
    public string OfficeFax { get; set; }
    public string OfficeCity { get; set; }
    public string OfficeAddress { get; set; }
    public string OfficePhone { get; set; }
    public string OfficePostalCode { get; set; }
    /// <summary>
    /// A DateTime without a date DataType is written as a full xsd:dateTime. With no Specified
    /// flag, both of these are always present.
    /// </summary>
    public DateTime FirstSlotDate { get; set; }
    public DateTime BlockSlotDate { get; set; }
    public string MedicalProcedureName { get; set; }
    public string MedicalProcedureCode { get; set; }
    public string UrgencyTypeCode { get; set; }
    public string AdditionalNotes { get; set; }
    public string RegionCode { get; set; }
    public string ResponseCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class PrereservationRequest
{
    public string MedicalProcedureCode { get; set; }
    /// <summary>
    /// BeforeAfterTimeSpecified follows the serializer's Specified pattern. While it is false,
    /// BeforeAfterTime is left out even when set to true, so a caller must set both. On read it
    /// becomes true only when the element was present.
    /// </summary>
    public bool BeforeAfterTime { get; set; }
    [XmlIgnore]
    public bool BeforeAfterTimeSpecified { get; set; }
    public string BookerIdentifier { get; set; }
    public string MedicalFacilityCode { get; set; }
    [XmlElement(DataType = "date")]
    public DateTime PatientBirthDate { get; set; }
    public string PatientSex { get; set; }
    public string PatientUniqueIdentifier { get; set; }
    public string PatientInsuranceIdentifier { get; set; }
    public string ReferralDiagnosis { get; set; }
    public string ReferralUniqueIdentifier { get; set; }
    public string UrgencyTypeCode { get; set; }
    /// <summary>
    /// Unlike PatientBirthDate, this carries the time of day, because it has no date DataType.
    /// </summary>
    public DateTime StartDate { get; set; }
    /// <summary>
    /// Passed through as text; no time format is applied or checked here.
    /// </summary>
    public string Time { get; set; }
    public string MedicalFacilitySpecificCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class ArrayOfPrereservationResponse
{
    /// <summary>
    /// Same flat-array layout as the free-slot response: one PrereservationResponse element per
    /// item, with no wrapper.
    /// </summary>
    [XmlElement("PrereservationResponse")]
    public PrereservationResponse[] PrereservationResponse { get; set; }
}

[Serializable, XmlType(AnonymousType = true)]
public class PrereservationResponse
{
    /// <summary>
    /// C# allows a property to share its type's name. The element here is named DateTime and holds
    /// a full date and time.
    /// </summary>
    public DateTime DateTime { get; set; }
    public string HOSIdentifier { get; set; }
    public string MedicalProcedureCode { get; set; }
    public string Name { get; set; }
    public string MedicalFacilityCode { get; set; }
    public string UrgencyTypeCode { get; set; }
    public string Description { get; set; }
    public string ResponseCode { get; set; }
}

#endregion

#region Booking, visits, rescheduling, cancelling

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class BookReservationRequest : COSAppointmentRequest
{
    /// <summary>
    /// The serializer writes the inherited COSAppointmentRequest fields first and these four after
    /// them.
    /// </summary>
    public DateTime BookedDate { get; set; }
    public string MedicalFacilitySpecificCode { get; set; }
    /// <summary>
    /// As booleans, both flags are always written and can only be true or false.
    /// </summary>
    public bool MedicallyConditioned { get; set; }
    public bool RequestedByPatient { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class BookReservationV2Request : COSAppointmentRequest
{
    public DateTime BookedDate { get; set; }
    public string MedicalFacilitySpecificCode { get; set; }
    /// <summary>
    /// In the V2 request these two are strings, so any code value can be sent, and a null one
    /// leaves the element out, unlike the booleans of the first version.
    /// </summary>
    public string MedicallyConditioned { get; set; }
    public string RequestedByPatient { get; set; }
    public bool WantsSpecificDoctor { get; set; }
    public bool WasInformedOfOthers { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class BookReservationResponse
{
    /// <summary>
    /// The element is read by this exact spelling. CancelReservationRequest sends the value back
    /// under the same spelling.
    /// </summary>
    public string ApointmentUniqueIdentifier { get; set; }
    public string HOSIdentifier { get; set; }
    public string MedicalFacilityCode { get; set; }
    public string MedicalFacilityNotes { get; set; }
    public string MedicalProcedureCode { get; set; }
    public string SiteDescription { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class BookReservationV2Response
{
    /// <summary>
    /// Same members as BookReservationResponse. Only the root element name, taken from the class
    /// name, separates the two.
    /// </summary>
    public string ApointmentUniqueIdentifier { get; set; }
    public string HOSIdentifier { get; set; }
    public string MedicalFacilityCode { get; set; }
    public string MedicalFacilityNotes { get; set; }
    public string MedicalProcedureCode { get; set; }
    public string SiteDescription { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelReservationRequest
{
    public string ApiKey { get; set; }
    public string ApointmentUniqueIdentifier { get; set; }
    public string CancellationReason { get; set; }
    public string CancellationReasonCode { get; set; }
    public string CancellationReasonDescription { get; set; }
    public string HOSIdentifier { get; set; }
    public string HealthcareProviderIndex { get; set; }
    public string MedicalFacilityCode { get; set; }
    public string MedicalFacilitySpecificCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelReservationResponse
{
    /// <summary>
    /// This response does not derive from COSResponse, so it carries no IsSuccessful, FailureReason
    /// or ErrorCode.
    /// </summary>
    public string CancellationStatus { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentCreatedForReferralRequest : COSAppointmentRequest
{
    /// <summary>
    /// Spelled with a double p here, unlike ApointmentUniqueIdentifier in the reservation classes,
    /// so values must be copied between them by hand.
    /// </summary>
    public string AppointmentUniqueIdentifier { get; set; }
    public DateTime AppointmentDate { get; set; }
    public string MedicalFacilityNotes { get; set; }
    public string SiteDescription { get; set; }
    public string HealthcareProviderSpecificIndex { get; set; }
    public bool MedicallyConditioned { get; set; }
    public bool RequestedByPatient { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentCreatedForReferralV2Request : COSAppointmentRequest
{
    public string AppointmentUniqueIdentifier { get; set; }
    public DateTime AppointmentDate { get; set; }
    public string MedicalFacilityNotes { get; set; }
    public string SiteDescription { get; set; }
    public string HealthcareProviderSpecificIndex { get; set; }
    public string MedicallyConditioned { get; set; }
    public string RequestedByPatient { get; set; }
    public bool WantsSpecificDoctor { get; set; }
    public bool WasInformedOfOthers { get; set; }
    /// <summary>
    /// AwareOfExpirationSpecified decides whether the element appears at all. When it does and the
    /// value is null, the element is written empty and marked xsi:nil instead of being left out.
    /// </summary>
    [XmlElement(IsNullable = true)]
    public bool? AwareOfExpiration { get; set; }
    [XmlIgnore]
    public bool AwareOfExpirationSpecified { get; set; }
}

/// <summary>
/// An empty derived class: the body is just the three COSResponse fields under a root named after
/// this class.
/// </summary>
[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentCreatedForReferralResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentCreatedForReferralV2Response : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentRescheduledRequest
{
    public string AppointmentUniqueIdentifier { get; set; }
    /// <summary>
    /// Always written, because this version has no Specified flag. The V2 request can leave the
    /// date out.
    /// </summary>
    public DateTime NewAppointmentDate { get; set; }
    public string ResponseCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentRescheduledV2Request
{
    public string AppointmentUniqueIdentifier { get; set; }
    public DateTime NewAppointmentDate { get; set; }
    /// <summary>
    /// While false, NewAppointmentDate is not written, so a V2 reschedule can carry codes and notes
    /// without a new date.
    /// </summary>
    [XmlIgnore]
    public bool NewAppointmentDateSpecified { get; set; }
    public string RequestedByPatientCode { get; set; }
    public string MedicallyConditionedCode { get; set; }
    public string ResponseCode { get; set; }
    public string UrgencyTypeCode { get; set; }
    public string OfficeNotes { get; set; }
    public string SiteDescription { get; set; }
    public string MedicalFacilityNotes { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentRescheduledResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class AppointmentRescheduledV2Response : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelAppointmentForReferralRequest : COSReferralRequest
{
    /// <summary>
    /// The COSReferralRequest fields are written before these appointment and cancellation fields.
    /// </summary>
    public string AppointmentUniqueIdentifier { get; set; }
    public string CancelledBy { get; set; }
    public string CancellationReasonCode { get; set; }
    public string CancellationReasonDescription { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelAppointmentForReferralResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetAppointmentRequest
{
    public string AppointmentUniqueIdentifier { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetAppointmentResponse : COSResponse
{
    /// <summary>
    /// Stays null when the response has no Appointment element.
    /// </summary>
    public AppointmentSummary Appointment { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetAppointmentsForPatientRequest
{
    public string PatientInsuranceIdentifier { get; set; }
    public string MedicalProcedureCode { get; set; }
    /// <summary>
    /// A bool without a Specified flag, so false is sent when it is left unset.
    /// </summary>
    public bool FetchAdmittedAppointments { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetAppointmentsForPatientResponse : COSResponse
{
    /// <summary>
    /// XmlArrayItem puts the items in an Appointments wrapper, each named AppointmentSummary after
    /// its type. IsNullable false means no item is written as xsi:nil.
    /// </summary>
    [XmlArrayItem(IsNullable = false)]
    public AppointmentSummary[] Appointments { get; set; }
}

/// <summary>
/// No XmlRoot: this type appears only nested, named by the property or array item that holds it.
/// </summary>
[Serializable]
public class AppointmentSummary
{
    /// <summary>
    /// Read as null when the element is nil. The Specified flag tells a missing element apart from
    /// a nil one.
    /// </summary>
    [XmlElement(IsNullable = true)]
    public DateTime? AppointmentDateTime { get; set; }
    [XmlIgnore]
    public bool AppointmentDateTimeSpecified { get; set; }
    public string AppointmentUniqueIdentifier { get; set; }
    public string CityName { get; set; }
    public string CityPostalCode { get; set; }
    public string DistrictCode { get; set; }
    public string MedicalFacilityAddress { get; set; }
    public string MedicalFacilityEMail { get; set; }
    public string MedicalFacilityFax { get; set; }
    public string MedicalFacilityName { get; set; }
    public string MedicalFacilityNotes { get; set; }
    public string MedicalFacilityPhone { get; set; }
    public string MedicalFacilityWebAddress { get; set; }
    public string MedicalProcedureName { get; set; }
    public string PatientEmail { get; set; }
    public string PatientInsuranceIdentifier { get; set; }
    public string PatientMobile { get; set; }
    public string PatientNameAndSurname { get; set; }
    public string PatientPhone { get; set; }
    public string PatientUniqueIdentifier { get; set; }
    public string ReferralUniqueIdentifier { get; set; }
    public string ResponseCode { get; set; }
    public string StreetName { get; set; }
    public string StreetNumber { get; set; }
}

#endregion

#region Usage, admission, cross-border slot

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class ReferralUsedRequest : COSReferralRequest
{
    /// <summary>
    /// Written with the time of day, unlike EarliestControlDate below, which carries only the date.
    /// </summary>
    public DateTime RealisationDateTime { get; set; }
    public string RealisationDocIdentifier { get; set; }
    public string MedicalProcedureCode { get; set; }
    /// <summary>
    /// The serializer writes each of these two flags only when its Specified companion is true, so
    /// a false value can still be sent deliberately.
    /// </summary>
    public bool ControlNotNeeded { get; set; }
    [XmlIgnore]
    public bool ControlNotNeededSpecified { get; set; }
    public bool StartTreatment { get; set; }
    [XmlIgnore]
    public bool StartTreatmentSpecified { get; set; }
    /// <summary>
    /// The date is not nullable, so only EarliestControlDateSpecified expresses absence. Leaving
    /// the flag false sends no element rather than DateTime.MinValue.
    /// </summary>
    [XmlElement(DataType = "date")]
    public DateTime EarliestControlDate { get; set; }
    [XmlIgnore]
    public bool EarliestControlDateSpecified { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class ReferralUsedResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelReferralUsageRequest : COSReferralRequest
{
    public string CancelledBy { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelReferralUsageResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class ReferralAdmissionRequest : COSReferralRequest
{
    public DateTime AdmissionDatetime { get; set; }
    public string AdmissionDocFamilyName { get; set; }
    public string AdmissionDocGivenName { get; set; }
    public string AdmissionDocIdentifier { get; set; }
    public string AdmissionOrgIdentifier { get; set; }
    public string AdmissionOrgDepartmentIden1 { get; set; }
    public string AdmissionOrgDepartmentIden2 { get; set; }
    /// <summary>
    /// Always written as true or false, since it has no Specified flag.
    /// </summary>
    public bool AdmissionOrgInPublicHealth { get; set; }
    public string AdmissionOrgName { get; set; }
    public string AdmissionReferralTypeCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class ReferralAdmissionResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelAdmissionRequest : COSReferralRequest
{
    public string CancelledBy { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelAdmissionResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class SubmitCrossborderSlotRequest
{
    public string ApiKey { get; set; }
    public string HealthcareProviderIndex { get; set; }
    public string HealthcareProviderSpecificIndex { get; set; }
    public string AppointmentUniqueIdentifier { get; set; }
    public DateTime AppointmentDate { get; set; }
    /// <summary>
    /// Each code becomes a MedicalProcedureCode element inside a MedicalProcedures wrapper. A null
    /// array writes no wrapper at all.
    /// </summary>
    [XmlArrayItem("MedicalProcedureCode", IsNullable = false)]
    public string[] MedicalProcedures { get; set; }
    /// <summary>
    /// StateFor is sent only when StateForSpecified is true. SlotStatus has no such flag and is
    /// always written, with the enum's default value when unset.
    /// </summary>
    public StateType StateFor { get; set; }
    [XmlIgnore]
    public bool StateForSpecified { get; set; }
    public string AppointmentResourceName { get; set; }
    public string AppointmentResourceDescription { get; set; }
    public SlotStatusType SlotStatus { get; set; }
    public string AdditionalNotes { get; set; }
    public string LocationDescription { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class SubmitCrossborderSlotResponse : COSResponse { }

#endregion

#region Referral documents

/// <summary>
/// With no XmlEnum attributes, the member names themselves are the XML text. Any other text makes
/// deserialization of a response that contains it throw.
/// </summary>
[Serializable]
public enum ReferralStatusType
{
    Unsaved,
    Saved,
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CreateReferralRequest
{
    public string ApiKey { get; set; }
    public string HealthcareProviderIndex { get; set; }
    public string ReasonForDuplicateProcedure { get; set; }
    public string GuidelineIdentifier { get; set; }
    public string AdminNurseIdentifier { get; set; }
    public string PaperReferralIdentifier { get; set; }
    public string HealthcareProviderSpecificIndex { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CreateReferralResponse : COSDocumentResponse
{
    public string ReferralUniqueIdentifier { get; set; }
    /// <summary>
    /// A missing element leaves this at Unsaved, the enum's zero value, so
    /// ReferralStatusIdSpecified is what tells whether a status was actually received.
    /// </summary>
    public ReferralStatusType ReferralStatusId { get; set; }
    [XmlIgnore]
    public bool ReferralStatusIdSpecified { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelReferralRequest : COSReferralRequest
{
    public string CancelledBy { get; set; }
    public string CancellationReasonCode { get; set; }
    public string CancellationReasonDescription { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CancelReferralResponse : COSDocumentResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class SignDocumentRequest
{
    public string ApiKey { get; set; }
    public string HealthcareProviderIndex { get; set; }
    public string PatientKZZIdentifier { get; set; }
    /// <summary>
    /// These three take the values returned in a COSDocumentResponse, under the same names.
    /// </summary>
    public string XdsDocumentHandleId { get; set; }
    public string XdsDocumentHandleUniqueId { get; set; }
    public string XdsDocumentHandleRepositoryUniqueId { get; set; }
    public string HealthcareProviderSpecificIndex { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class SignDocumentResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetGuidelineForProcedureRequest
{
    public string MedicalProcedureCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetGuidelineForProcedureResponse : COSResponse
{
    public string GuidelineId { get; set; }
    public string GuidelineText { get; set; }
}

#endregion

#region Reading referrals

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralRequest : COSReferralRequest { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralResponse
{
    /// <summary>
    /// FailureReason and IsSuccessful are repeated here instead of inherited from COSResponse, so
    /// this response has no ErrorCode element.
    /// </summary>
    public string FailureReason { get; set; }
    public bool IsSuccessful { get; set; }
    [XmlElement(IsNullable = true)]
    public DateTime? DateValidFrom { get; set; }
    [XmlIgnore]
    public bool DateValidFromSpecified { get; set; }
    [XmlElement(IsNullable = true)]
    public DateTime? DateValidTo { get; set; }
    [XmlIgnore]
    public bool DateValidToSpecified { get; set; }
    public string LatestMedicalProcedure { get; set; }
    public string ReferralStatusCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralListRequest
{
    /// <summary>
    /// Nullable with IsNullable but without a Specified flag: a null bound is still sent, as an
    /// empty element marked xsi:nil, rather than left out.
    /// </summary>
    [XmlElement(IsNullable = true)]
    public DateTime? DatetimeFrom { get; set; }
    [XmlElement(IsNullable = true)]
    public DateTime? DatetimeTo { get; set; }
    public string PatientInsuranceIdentifier { get; set; }
    public string RequestorDocIdentifier { get; set; }
    /// <summary>
    /// Each status string becomes a Status element inside a Statuses wrapper. A null array writes
    /// no wrapper at all.
    /// </summary>
    [XmlArrayItem("Status", IsNullable = false)]
    public string[] Statuses { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralListResponse : COSResponse
{
    [XmlArrayItem(IsNullable = false)]
    public ReferralSummary[] Referrals { get; set; }
}

/// <summary>
/// XmlEnum maps Item1 to Item4 onto the texts 1 to 4. Any other code in a summary makes
/// deserialization of the whole GetReferralListResponse throw.
/// </summary>
[Serializable]
public enum UrgencyType
{
    [XmlEnum("1")]
    Item1,
    [XmlEnum("2")]
    Item2,
    [XmlEnum("3")]
    Item3,
    [XmlEnum("4")]
    Item4,
}

[Serializable]
public class ReferralSummary
{
    public DateTime ReferralCreationDatetime { get; set; }
    public string ReferralUniqueIdentifier { get; set; }
    public string PatientUniqueIdentifier { get; set; }
    public string PatientInsuranceIdentifier { get; set; }
    public string RequestorDocIdentifier { get; set; }
    public string RequestorDocName { get; set; }
    public string RequestorDocSurname { get; set; }
    public string ReferralStatusCode { get; set; }
    public string AppointmentUniqueIdentifier { get; set; }
    /// <summary>
    /// With no Specified flag, a nil element and a missing element both leave this null.
    /// </summary>
    [XmlElement(IsNullable = true)]
    public DateTime? AppointmentDatetime { get; set; }
    public string MedicalDiagnosis { get; set; }
    public string MedicalProcedure { get; set; }
    public string LastAdmissionFacility { get; set; }
    [XmlElement(IsNullable = true)]
    public DateTime? EarliestControlDate { get; set; }
    [XmlElement(IsNullable = true)]
    public DateTime? DateValidFrom { get; set; }
    /// <summary>
    /// DateValidFrom and DateValidTo report presence through their Specified flags, as in
    /// GetReferralResponse.
    /// </summary>
    [XmlIgnore]
    public bool DateValidFromSpecified { get; set; }
    [XmlElement(IsNullable = true)]
    public DateTime? DateValidTo { get; set; }
    [XmlIgnore]
    public bool DateValidToSpecified { get; set; }
    /// <summary>
    /// Typed as UrgencyType, unlike the string UrgencyTypeCode in the request classes, so only the
    /// four mapped codes can be read.
    /// </summary>
    public UrgencyType UrgencyTypeCode { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralPdfRequest : COSReferralRequest
{
    public string PatientInsuranceIdentifier { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralPdfResponse : COSResponse
{
    /// <summary>
    /// The bytes are carried as base64 text inside the element and decoded back to a byte array on
    /// read.
    /// </summary>
    [XmlElement(DataType = "base64Binary")]
    public byte[] Referral { get; set; }
    public string ReferralUniqueIdentifier { get; set; }
}

#endregion

#region Attachments

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CreateReferralAttachmentRequest : COSReferralRequest
{
    public DateTime CreationDateTime { get; set; }
    public string DocumentTitle { get; set; }
    public string MetadataClassCode { get; set; }
    public string MetadataTypeCode { get; set; }
    /// <summary>
    /// Encoded as base64 text in the request body, like the PDF in GetReferralPdfResponse.
    /// </summary>
    [XmlElement(DataType = "base64Binary")]
    public byte[] AttachmentContent { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class CreateReferralAttachmentResponse : COSDocumentResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class UpdateReferralAttachmentRequest : COSReferralRequest
{
    /// <summary>
    /// The New fields describe the replacement content and metadata. The three OldAttachmentHandle
    /// fields name the attachment being replaced, using the handle parts a COSDocumentResponse
    /// returns.
    /// </summary>
    public DateTime NewCreationDateTime { get; set; }
    public string NewDocumentTitle { get; set; }
    public string NewMetadataClassCode { get; set; }
    public string NewMetadataTypeCode { get; set; }
    [XmlElement(DataType = "base64Binary")]
    public byte[] NewAttachmentContent { get; set; }
    public string OldAttachmentHandleId { get; set; }
    public string OldAttachmentHandleUniqueId { get; set; }
    public string OldAttachmentHandleRepositoryUniqueId { get; set; }
    public string Reason { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class UpdateReferralAttachmentResponse : COSDocumentResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class DeleteReferralAttachmentRequest : COSReferralRequest
{
    /// <summary>
    /// Deletion names the attachment by the same three handle parts, here with an Attachment
    /// prefix.
    /// </summary>
    public string AttachmentHandleId { get; set; }
    public string AttachmentHandleUniqueId { get; set; }
    public string AttachmentHandleRepositoryUniqueId { get; set; }
    public string Reason { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class DeleteReferralAttachmentResponse : COSResponse { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralAttachmentRequest : COSReferralRequest
{
    /// <summary>
    /// These names match the HandleId, HandleUniqueId and HandleRepositoryUniqueId of
    /// ReferralAttachment, so a listed item can be fetched by copying its fields across.
    /// </summary>
    public string HandleId { get; set; }
    public string HandleUniqueId { get; set; }
    public string HandleRepositoryUniqueId { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralAttachmentResponse : COSResponse
{
    [XmlElement(DataType = "base64Binary")]
    public byte[] Content { get; set; }
    public string Type { get; set; }
    public string Title { get; set; }
}

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralAttachmentListRequest : COSReferralRequest { }

[Serializable, XmlType(AnonymousType = true), XmlRoot(Namespace = "", IsNullable = false)]
public class GetReferralAttachmentListResponse : COSResponse
{
    /// <summary>
    /// Items are ReferralAttachment elements inside an Attachments wrapper, with no xsi:nil items.
    /// </summary>
    [XmlArrayItem(IsNullable = false)]
    public ReferralAttachment[] Attachments { get; set; }
}

[Serializable]
public class ReferralAttachment
{
    public DateTime CreationDateTime { get; set; }
    /// <summary>
    /// This property is read by its exact spelling, so renaming it would stop the element from
    /// being read.
    /// </summary>
    public string HealthcareFaciliyTypeCode { get; set; }
    public string ReferralUniqueIdentifier { get; set; }
    public string MetadataClassCode { get; set; }
    public string MetadataTypeCode { get; set; }
    public string PracticeSettingCode { get; set; }
    public string Title { get; set; }
    public string HandleId { get; set; }
    public string HandleUniqueId { get; set; }
    public string HandleRepositoryUniqueId { get; set; }
}

#endregion
