using System.Web.Services.Protocols;

namespace TALRITIX.eHealth.IK.Services
{
    /// <summary>
    /// Base of the security token SOAP headers that the service proxies send.
    /// </summary>
    public abstract class SecurityTokenBase : SoapHeader
    {
    }
}
