namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Dispensing on the EER: dispensing ids, prepare, submit with signature and cancel a dispensing.
    /// </summary>
    public interface IDispenseService : Services.ISecurityHeader<Services.SecurityToken>
    {
        string nextDispenseId(string nextIdRequestElement);

        CDAWrapper prepareDispenseOperation(string prepareDispenseRequest);

        string dispenseWithSignatureOperation(DocWithSignatureParamsType dispenseWithSignatureRequest);

        string cancelDispenseOperation(DocWithSignatureParamsType cancelDispenseRequest);
    }
}
