/*
 * Opens a session with a fixed smart card CryptoAPI provider and returns the card's certificate
 * for the requested source, with a private key bound to the card container. GetCertificate first
 * takes a key-less verification context, retrying up to five times. It then lists every key
 * container, picks the first whose name contains the constant for the source, and reopens the
 * provider on that container. It reads the certificate stored with the exchange key and attaches
 * an RSACryptoServiceProvider for the same container. SafeCertContextHandle wraps a native
 * certificate context that is freed when the wrapper is released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.Win32.SafeHandles;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;

namespace TALRITIX.eHealth.IK.DigSig.CryptoApi
{
    /// <summary>
    /// BaseSmartCardCryptoProvider
    /// </summary>
    static class BaseSmartCardCryptoProvider
    {

        private static readonly log4net.ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string _providerName = "Gemalto Classic Card CSP";

        /// <summary>
        /// Container names are matched by substring, so these only need to appear somewhere inside
        /// the name the card reports.
        /// </summary>
        public const string containerNameKDP = "HPC-Qualified";
        public const string containerNameNDP = "HPC-Entry";
        /// <summary>
        /// Reads the certificate of the selected container from the smart card and attaches its private key.
        /// </summary>
        public static X509Certificate2 GetCertificate(S35VirCertifikata certificateSource)
        {
            List<string> containerNames = new List<string>();
            IntPtr provider = IntPtr.Zero;

            try
            {
                try
                {
                    // Set certificate based on source argument.
                    X509Certificate2 cert = null;
                    // Acquire provider context.

                    Log.Debug("Inicializiram povezavo z Gemalto čitalcem...");

                    int numInit;

                    // Up to five attempts, sleeping numInit * 200 ms after each failure (200, 400,
                    // 600, 800, 1000), so at most 3000 ms of waiting, including a sleep after the
                    // fifth failure.
                    for (numInit = 1; numInit <= 5; numInit++)
                    {
                        if (NativeMethods.CryptAcquireContext(ref provider, null, _providerName,
                                         (UInt32)CryptProviderType.RSA_FULL, (UInt32)CryptAcquireContextFlags.VerifyContext))
                        {
                            break;
                        }

                        Log.Debug("Inicializiram povezavo z Gemalto čitalcem...poskus " + numInit + ": " + System.Runtime.InteropServices.Marshal.GetLastWin32Error());
                        System.Threading.Thread.Sleep(numInit * 200);
                    }

                    int err;
                    // A handle that is still zero here means every attempt failed.
                    if (provider == IntPtr.Zero)
                    {
                        err = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                        Log.Error("Error acquiring RSA crypto context for provider " + _providerName + ": " + err);
                        throw new Win32Exception(err);
                    }

                    // Load enlisted containers and select the appropriate certificate.
                    uint length = 0;
                    uint flags = (uint)CryptGetParamFlags.CRYPT_FIRST;
                    // A null buffer with CRYPT_FIRST only asks for the buffer size needed for a
                    // container name, which is stored in length.
                    if (!NativeMethods.CryptGetProvParam(provider, (uint)CryptGetParamCommands.PP_ENUMCONTAINERS, null, ref length,
                                        flags))
                    {
                        Log.Error("Error enumerating containers.");
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    // One extra character of capacity leaves room beyond the reported size.
                    StringBuilder conatainerNameBuff = new StringBuilder((int)length + 1);
                    uint bufferLength = length;


                    Log.Debug("Zbirke ključev:");
                    while (NativeMethods.CryptGetProvParam(provider, (uint)CryptGetParamCommands.PP_ENUMCONTAINERS, conatainerNameBuff, ref length,
                                        flags))
                    {
                        // After the first successful call the enumeration has to continue with
                        // CRYPT_NEXT; repeating CRYPT_FIRST would return the first container
                        // again.
                        flags = (uint)CryptGetParamFlags.CRYPT_NEXT;

                        string conatainerNameString = conatainerNameBuff.ToString();
                        Log.Debug(conatainerNameString);
                        containerNames.Add(conatainerNameString);
                        // Each call overwrites length with the size actually returned, so it is
                        // reset to the full buffer size before the next call.
                        length = bufferLength;
                    }

                    // The loop stops on any failure; only ERROR_NO_MORE_ITEMS means the list ended
                    // normally, and any other code is reported as an error.
                    if (Marshal.GetLastWin32Error() != NativeMethods.ERROR_NO_MORE_ITEMS)
                    {
                        Log.Error("Error enumerating container collection.");
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    string containerName = string.Empty;
                    switch (certificateSource)
                    {
                        case S35VirCertifikata.KDP:
                            containerName = containerNameKDP;
                            break;
                        case S35VirCertifikata.NDP:
                            containerName = containerNameNDP;
                            break;
                        default:
                            string err1 = string.Format("Unexpected certificate source: {0}", certificateSource.GetDescription());
                            Log.Error(err1);
                            throw new Exception(err1);
                    }
                    // Takes the first enumerated container whose name contains the constant for
                    // the chosen source; null when none matches.
                    string container = (from cont in containerNames where cont.Contains(containerName) select cont).FirstOrDefault();

                    // Open context for the selected container.
                    if (container != null)
                    {
                        // Release the previous context.
                        if (!NativeMethods.CryptReleaseContext(provider, 0))
                        {
                            // The verification context gives no access to private keys, so it is
                            // released and a new context is opened on the named container.
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }

                        // Cleared before the next acquire so that, if it fails, the cleanup below
                        // does not release the old handle a second time.
                        provider = IntPtr.Zero;

                        if (!NativeMethods.CryptAcquireContext(ref provider, container, _providerName,
                                         (uint)CryptProviderType.RSA_FULL, 0))
                        {
                            Log.Error(String.Format("Error acquiring context for {0} container.", containerName));
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                    else
                    {
                        string err2 = String.Format("{0} container not present.", containerName);
                        Log.Error(err2);
                        throw new Exception(err2);
                    }

                    // Get public key handle.
                    length = 0;
                    IntPtr key = IntPtr.Zero;
                    // Gets the handle to the container's exchange key pair; the certificate is
                    // stored as a parameter of this key.
                    if (!NativeMethods.CryptGetUserKey(provider, (uint)KeySpecType.AT_KEYEXCHANGE, ref key))
                    {
                        Log.Error("Could not obtain user key.");
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    // Acquire key data size.
                    if (!NativeMethods.CryptGetKeyParam(key, (uint)CryptKeyParameter.KP_CERTIFICATE, null, ref length, 0))
                    {
                        // The call with a null buffer only fills length with the certificate size;
                        // the second call below copies the bytes.
                        Log.Error("Could not obtain public key.");
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    // Preallocate memory for the data.
                    conatainerNameBuff = new StringBuilder((int)length);

                    byte[] data = new byte[length];
                    if (!NativeMethods.CryptGetKeyParam(key, (uint)CryptKeyParameter.KP_CERTIFICATE, data, ref length, 0))
                    {
                        Log.Error("Could not obtain public key data.");
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    // Load public key certificate.
                    cert = new X509Certificate2(data);
                    Log.Debug("Najden certifikat: " + cert.Subject);

                    // Attach the private key to the certificate.
                    RSACryptoServiceProvider csp =
                        new RSACryptoServiceProvider(new CspParameters((int)CryptProviderType.RSA_FULL, _providerName)
                        {
                            Flags = CspProviderFlags.NoFlags,
                            KeyContainerName = container,
                        });
                    // The attached provider points at the same provider and container, so private
                    // key operations run through the CSP and the key stays on the card.
                    cert.PrivateKey = csp;
                    Log.Debug("Privatni ključ certifikata dostopen.");

                    // The finally block still runs after this return and releases the context used
                    // for reading; the returned key provider uses its own CspParameters.
                    return cert;
                }
                finally
                {
                    // Release provider context.
                    if (provider != IntPtr.Zero)
                    {
                        if (!NativeMethods.CryptReleaseContext(provider, 0))
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                        provider = IntPtr.Zero;
                    }
                }
            }

            catch (Exception e)
            {
                // Any failure, including an unknown source or a missing container, is logged with
                // its stack trace and replaced by one general SplosnaIzjema whose message asks the
                // user to check that the card is in the reader.
                Log.Error(e.Message);
                Log.Error(e.StackTrace);

                if (provider != IntPtr.Zero)
                {
                    // Release the previous context.
                    if (!NativeMethods.CryptReleaseContext(provider, 0))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    provider = IntPtr.Zero;
                }
                throw new SplosnaIzjema("Napaka pri dostopu do digitalnega potrdila na kartici. Preverite, ali je kartica vstavljena v čitalec.");
            }
        }

        /// <summary>
        /// SafeHandle for a native certificate context; handle values 0 and -1 count as invalid,
        /// and the wrapper owns its handle.
        /// </summary>
        [SecurityCritical(SecurityCriticalScope.Everything)]
        public class SafeCertContextHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            #region Private Instance Constructors

            /// <summary>
            /// The parameterless private constructor lets the interop marshaller create the wrapper
            /// when a native call returns this type.
            /// </summary>
            private SafeCertContextHandle()
                : base(true)
            {
            }

            private SafeCertContextHandle(IntPtr handle)
                : base(true)
            {
                SetHandle(handle);
            }

            #endregion

            #region Internal Static Properties

            internal static SafeCertContextHandle InvalidHandle
            {
                // Each access returns a new wrapper around zero; SafeHandle does not call
                // ReleaseHandle for an invalid handle, so disposing it frees nothing.
                get { return new SafeCertContextHandle(IntPtr.Zero); }
            }

            #endregion

            #region Protected Instance Methods

            protected override bool ReleaseHandle()
            {
                // Called once by SafeHandle when a valid handle is released; the result tells the
                // runtime whether freeing succeeded.
                return NativeMethods.CertFreeCertificateContext(handle);
            }

            #endregion
        }
    }
}
