namespace TALRITIX.eHealth.IK.Services.eNarocanje
{
    /// <summary>
    /// SOAP header of the eOrdering/eReferral service: ReturnSignature asks GetReferral for the referral with its signature.
    /// </summary>
    public class SecurityToken : SecurityTokenBase
    {
        public bool ReturnSignature { get; set; }
    }
}
