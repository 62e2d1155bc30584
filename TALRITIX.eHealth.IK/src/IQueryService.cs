namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Queries on the EER: documents by id, prescription searches and ping. The SecurityTokenHeader also
    /// tells the register whether to return the document's signature.
    /// </summary>
    public interface IQueryService : Services.ISecurityHeader<Services.SecurityToken>
    {
        string customQuery(string queryRequest);

        string customQueryExtended(string queryRequest);

        QueryService.PrescriptionInfo queryDispenseById(string queryRequest);

        QueryService.PrescriptionInfo queryDispenseByItemId(string queryRequest);

        QueryService.PrescriptionInfo queryPrescriptionByGeneratedId(string queryRequest);

        QueryService.PrescriptionInfo queryPrescriptionById(string queryRequest);

        QueryService.PrescriptionInfo queryPrescriptionByItemId(string queryRequest);

        string ping();
    }
}
