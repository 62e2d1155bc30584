/*
 * Declares P/Invoke signatures for Windows CryptoAPI, certificate, named pipe and window
 * functions, with the numeric constants passed to them. A provider context handle from
 * CryptAcquireContext feeds the parameter and key calls and is freed with CryptReleaseContext.
 * Every import except GetActiveWindow sets SetLastError, so after a false return the code can be
 * read with Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TALRITIX.eHealth.IK.DigSig.CryptoApi
{
    /// <summary>
    /// Klici Windows CryptoAPI (advapi32, crypt32) in pomožnih funkcij (kernel32, user32).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Win32 code given when PP_ENUMCONTAINERS enumeration with CRYPT_NEXT has no further
        /// container, which ends the loop normally rather than signalling a failure.
        /// </summary>
        internal const int ERROR_NO_MORE_ITEMS = 259;

        internal enum CapiEnum : uint
        {
            PROV_RSA_FULL = 1
        }

        internal enum SCardCodeEnum : uint
        {
            SCARD_W_WRONG_CHV = 0x8010006B
        }

        internal enum ContextFlags : uint
        {
            /// <summary>
            /// Asks the provider not to show any user interface; an operation that would need one
            /// fails instead.
            /// </summary>
            CRYPT_SILENT = 0x40
        }

        internal enum ContextParam : uint
        {
            /// <summary>
            /// Provider parameters that pass a PIN for the key-exchange or signature key through
            /// CryptSetProvParam.
            /// </summary>
            PP_KEYEXCHANGE_PIN = 32,
            PP_SIGNATURE_PIN = 33
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

        /// <summary>
        /// Ansi marshalling, because container names come back as ANSI strings; pdwDataLen carries
        /// the buffer capacity in and the byte count out.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern bool CryptGetProvParam(IntPtr hProv, uint dwParam, StringBuilder pbData, ref uint pdwDataLen, uint dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool CryptSetProvParam(IntPtr hProv, uint dwParam, IntPtr pbData, uint dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool CryptGetUserKey(IntPtr hProv, uint dwKeySpec, ref IntPtr phUserKey);

        /// <summary>
        /// With pbData null, pdwDataLen receives the required size, so a second call with a buffer
        /// that large returns the data.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool CryptGetKeyParam(IntPtr hKey, uint dwParam, byte[] pbData, ref uint pdwDataLen, uint dwFlags);

        [DllImport("crypt32.dll", SetLastError = true)]
        internal static extern bool CertFreeCertificateContext(IntPtr pCertContext);

        [DllImport("crypt32.dll", SetLastError = true)]
        internal static extern bool CertSetCertificateContextProperty(IntPtr pCertContext, uint dwPropId, uint dwFlags, IntPtr pvData);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool WaitNamedPipe(string name, int timeout);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetActiveWindow();
    }

    internal enum CryptProviderType : uint
    {
        RSA_FULL = 1
    }

    internal enum CryptAcquireContextFlags : uint
    {
        VerifyContext = 0xF0000000
    }

    internal enum CryptGetParamFlags : uint
    {
        CRYPT_FIRST = 1,
        CRYPT_NEXT = 2
    }

    internal enum CryptGetParamCommands : uint
    {
        PP_ENUMCONTAINERS = 2
    }

    internal enum KeySpecType : uint
    {
        AT_KEYEXCHANGE = 1
    }

    internal enum CryptKeyParameter : uint
    {
        KP_CERTIFICATE = 26
    }
}
