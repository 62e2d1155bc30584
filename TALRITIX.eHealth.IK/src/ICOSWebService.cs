/*
 * Implementations also carry the eNarocanje security header through ISecurityHeader. Request and
 * response both travel as XML text, so callers build and parse the messages themselves. Operations
 * that create, change, cancel with signature or fetch a referral also return the referral document
 * XML through an out parameter.
 */
namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Operations of the eOrdering/eReferral service (COS): each takes the version of its messages and the XML text of the
    /// request and gives the XML text of the response.
    /// </summary>
    public interface ICOSWebService : Services.ISecurityHeader<Services.eNarocanje.SecurityToken>
    {
        string GetFreeSlotForProcedure(int version, string request);
        string GetPrereservationForProcedure(int version, string request);
        string BookReservation(int version, string request);
        string CancelReservation(int version, string request);
        string GetAppointment(int version, string request);
        string GetAppointmentsForPatient(int version, string request);
        string AppointmentCreatedForReferral(int version, string request);
        string AppointmentRescheduled(int version, string request);
        string CancelAppointmentForReferral(int version, string request);
        string PatientAdmittedForReferral(int version, string request);
        string CancelAdmissionForReferral(int version, string request);
        string ReferralUsed(int version, string request);
        string CancelReferralUsage(int version, string request);
        /// <summary>
        /// The referral document is passed apart from the request XML; the resulting referral XML
        /// comes back in referralXml beside the response.
        /// </summary>
        string CreateReferral(int version, string referral, string request, out string referralXml);
        string UpdateReferral(int version, string referral, string request, out string referralXml);
        string UpdateReferralWithSign(int version, string referral, string request, out string referralXml);
        string CancelReferral(int version, string request);
        string CancelReferralWithSign(int version, string request, out string referralXml);
        /// <summary>
        /// The only operation that takes raw bytes, namely the signed document.
        /// </summary>
        string SignDocument(int version, byte[] signedDocument, string request);
        string GetReferral(int version, string request, out string referralXml);
        string GetReferralList(int version, string request);
        string GetReferralPdf(int version, string request);
        string GetGuidelineForProcedure(int version, string request);
        string UpdateReferralValidity(int version, string request);
        string CreateReferralAttachment(int version, string request);
        string UpdateReferralAttachment(int version, string request);
        string DeleteReferralAttachment(int version, string request);
        string GetReferralAttachment(int version, string request);
        string GetReferralAttachmentList(int version, string request);
        /// <summary>
        /// The only operation here with no version parameter.
        /// </summary>
        string SubmitCrossborderSlot(string request);
        string PingTest(int version, string request);
    }
}
