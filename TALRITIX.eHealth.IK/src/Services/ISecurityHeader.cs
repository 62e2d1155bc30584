/*
 * Exposes a typed security token header and opens its connection from a client certificate and
 * cookie container.
 */
namespace TALRITIX.eHealth.IK.Services
{
    public interface ISecurityHeader<T> where T : SecurityTokenBase
    {
        T SecurityTokenHeader { get; }

        void InitConnection(
            System.Security.Cryptography.X509Certificates.X509Certificate2 certificate,
            System.Net.CookieContainer cookieContainer);
    }
}
