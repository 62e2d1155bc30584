/*
 * Contract for a card PIN cache, which reports per certificate source whether it applies, returns
 * a PIN as SecureString for a given certificate and can clear it.
 */
using System.Security;
using System.Security.Cryptography.X509Certificates;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.DigSig.PinCaching
{
    /// <summary>
    /// Predpomnilnik gesel (PIN) kartice.
    /// </summary>
    internal interface IPinCacher
    {
        void Initialize();

        bool Supports(S35VirCertifikata certificateSource);

        bool IsAvailable();

        SecureString GetPin(S35VirCertifikata certificateSource, X509Certificate2 certificate);

        bool ClearPin(S35VirCertifikata certificateSource);
    }
}
