/*
 * Serializable, COM-hidden bundle of four public strings, among them b64EncodedCertPublicKey,
 * which holds key data as text rather than bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za login parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class Login
    {
        public string b64EncodedCertPublicKey;
        public string virCertifikata;
        public string institucija;
        public string application;
    }
}
