namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Prescribing on the central prescription register (EER): prepare, submit with signature, cancel and
    /// reject a prescription package.
    /// </summary>
    public interface IPrescribeService : Services.ISecurityHeader<Services.SecurityToken>
    {
        CDAWrapper preparePrescriptionOperation(string preparePrescriptionRequest);

        string prescribeWithSignatureOperation(DocWithSignatureParamsType prescribeWithSignatureRequest);

        string cancelPrescriptionOperation(DocWithSignatureParamsType cancelPrescriptionRequest);

        string rejectPrescriptionOperation(DocWithSignatureParamsType rejectPrescriptionRequest);
    }
}
