/*
 * Keeps one optional, process-wide PIN cacher for smart-card certificates and sets PINs straight
 * onto a certificate's private key. Initialize and Uninitialize create or drop a single
 * PinManagerPinCacher under a lock, and only when configuration enables PIN caching. The get and
 * clear methods check the shared cacher outside the lock and again inside it, and make all cacher
 * calls while holding the lock. Clearing a cached PIN also resets the certificate's key through
 * ClearPrivateKeyPin, which calls SetPrivateKeyPin with a null PIN.
 */
using TALRITIX.eHealth.IK.DigSig.CryptoApi;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model.Enum;

using log4net;

using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace TALRITIX.eHealth.IK.DigSig.PinCaching
{
  /// <summary>
  /// PIN caching utilities.
  /// </summary>
  [ComVisible(false)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Major Code Smell", "S4136:Method overloads should be grouped together", Justification = "<Pending>")]
  internal class PinCachingUtils
  {
    #region Private constants.

    /// <summary>
    /// Compared with the HResult of a failed key open in ValidatePrivateKeyPin; a match is reported
    /// as -1, the same as a wrong PIN.
    /// </summary>
    private const uint SCARD_W_CHV_BLOCKED = 0x8010006C;
    /// <summary>
    /// Property id passed to CertSetCertificateContextProperty in SetPrivateKeyPinOld, first with a
    /// zero pointer and then with the acquired provider handle.
    /// </summary>
    private const uint CERT_KEY_PROV_HANDLE_PROP_ID = 1;

    #endregion

    #region Private static fields.

    private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Held in a static field so that its finalizer, which calls Uninitialize, is tied to this
    /// class.
    /// </summary>
    private static readonly Destructor finalizer = new Destructor();

    #endregion

    #region Private static fields related to PinManagerPinCacher lifetime.

    /// <summary>
    /// Guards creation and release of pinCacher and every call made on it.
    /// </summary>
    private static object pinCacherLock = new object();
    /// <summary>
    /// Volatile so the unlocked null checks see writes made by other threads under the lock.
    /// </summary>
    private static volatile IPinCacher pinCacher = null;

    #endregion

    #region Initialize/Uninitialize methods.

    /// <summary>
    /// Initializes the pin caching.
    /// </summary>
    internal static void Initialize()
    {
      // With caching disabled pinCacher stays null, so GetCachedCertificatePin returns null and
      // ClearCachedCertificatePin does nothing.
      if (!IKConfig.Konfiguracija.PinCachingEnabled)
      {
        return;
      }

      // The first check skips the lock once a cacher exists, and the second stops two racing
      // threads from both creating one.
      if (pinCacher == null)
      {
        lock (pinCacherLock)
        {
          if (pinCacher == null)
          {
            pinCacher = new PinManagerPinCacher();
            // Runs while the lock is still held, so other methods cannot use the new cacher before
            // its Initialize call has returned.
            pinCacher.Initialize();
          }
        }
      }
    }


    /// <summary>
    /// Uninitializes the pin caching.
    /// </summary>
    internal static void Uninitialize()
    {
      if (!IKConfig.Konfiguracija.PinCachingEnabled)
      {
        return;
      }

      // Here we don't call pinCacher.Uninitialize() because of possible problems with (not)clearing last pin cached.
      if (pinCacher != null)
      {
        lock (pinCacherLock)
        {
          if (pinCacher != null)
          {
            // After this, get and clear calls see null, and a later Initialize creates a fresh
            // cacher.
            pinCacher = null;
          }
        }
      }
    }

    #endregion

    #region CoreLib.DigSig methods.

    /// <summary>
    /// True only for KDP and NDP; every other source gives false.
    /// </summary>
    internal static bool GetCertificateFromPK(S35VirCertifikata certificateSource)
    {
      return certificateSource == S35VirCertifikata.KDP || certificateSource == S35VirCertifikata.NDP;
    }

    /// <summary>
    /// Three outcomes: the cached PIN; an empty SecureString when the source is supported but the
    /// cacher is unavailable or has no PIN; or null when no cacher exists or the source is
    /// unsupported.
    /// </summary>
    internal static SecureString GetCachedCertificatePin(S35VirCertifikata certificateSource, X509Certificate2 certificate)
    {
      Log.Debug("Entering method...");

      if (pinCacher != null)
      {
        lock (pinCacherLock)
        {
          if (pinCacher != null)
          {
            if (pinCacher.Supports(certificateSource))
            {
              if (pinCacher.IsAvailable())
              {
                Log.Debug("PinCacher available and supports certificate source. Getting cached PIN...");
                SecureString pin = pinCacher.GetPin(certificateSource, certificate);
                if (pin != null)
                {
                  Log.Debug("PinCacher returned PIN!");
                  return pin;
                }
              }
              else
              {
                Log.Debug("PinCacher is not available.");
              }

              // Reached both when the cacher is unavailable and when GetPin returned null, so
              // callers cannot tell those two cases apart.
              return new SecureString();
            }
            else
            {
              Log.DebugFormat("PinCacher doesn't support certificate source ({0}).", certificateSource.ToString());
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Pin clearing.
    /// </summary>
    /// <param name="certificateSource"></param>
    /// <param name="certificate"></param>
    internal static void ClearCachedCertificatePin(S35VirCertifikata certificateSource, X509Certificate2 certificate)
    {
      // Unlike the get method, this one logs its entry only when a cacher exists.
      if (pinCacher != null)
      {
        Log.Debug("Entering method...");

        lock (pinCacherLock)
        {
          if (pinCacher != null)
          {
            if (pinCacher.Supports(certificateSource))
            {
              if (pinCacher.IsAvailable())
              {
                Log.Debug("PinCacher available and supports certificate source. Clearing cached PIN...");
                // Only the source is passed, so ClearPin clears by source rather than by
                // certificate.
                pinCacher.ClearPin(certificateSource);
              }
              else
              {
                Log.Debug("PinCacher is not available.");
              }

              // The key reset runs whenever the source is supported, even if the cacher was
              // unavailable.
              if (certificate != null)
              {
                Log.Debug("Clearing certificate context...");
                // Can throw ArgumentException if the certificate has no private key; the lock is
                // released as the exception leaves.
                ClearPrivateKeyPin(certificate);
              }
              else
              {
                Log.Debug("Certificate missing.");
              }

              Log.Debug("Clearing done.");

              return;
            }
            else
            {
              Log.DebugFormat("PinCacher doesn't support certificate source ({0}).", certificateSource.ToString());
            }
          }
        }
      }
    }


    /// <summary>
    /// Clears the cert private key's pin.
    /// </summary>
    /// <param name="certificate">The certificate.</param>
    internal static void ClearPrivateKeyPin(X509Certificate2 certificate)
    {
      // A null PIN leaves KeyPassword unset and the flags at 0, so the replacement provider
      // carries no PIN.
      SetPrivateKeyPin(certificate, null);
    }

    /// <summary>
    /// Validates the private key pin.
    /// <para>
    /// Return values:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <term>1</term>
    /// <description>PIN OK.</description>
    /// </item>
    /// <item>
    /// <term>0</term>
    /// <description>No PIN or empty PIN.</description>
    /// </item>
    /// <item>
    /// <term>-1</term>
    /// <description>Incorrect PIN.</description>
    /// </item>
    /// </list>
    /// </summary>
    /// <param name="certificate">The certificate.</param>
    /// <param name="pin">The pin.</param>
    /// <returns>
    /// 1 - PIN OK, 0 - No PIN or empty PIN, -1 - PIN incorrect
    /// </returns>
    internal static int ValidatePrivateKeyPin(X509Certificate2 certificate, SecureString pin)
    {
      Log.Debug("Entering method...");

      if (certificate == null)
      {
        throw new ArgumentNullException("certificate");
      }

      // A null or zero-length PIN returns 0 without touching the key.
      bool pinSet = pin != null && pin.Length > 0;

      if (!pinSet)
      {
        return 0;
      }

      try
      {
        // Any failure here or below is caught: a key of another type (a cast failure) or a missing
        // key (a null dereference) yields int.MinValue.
        RSACryptoServiceProvider providerCSP = (RSACryptoServiceProvider)certificate.PrivateKey;

        CspParameters paramCSP = new CspParameters(
          (int)NativeMethods.CapiEnum.PROV_RSA_FULL,
          providerCSP.CspKeyContainerInfo.ProviderName,
          providerCSP.CspKeyContainerInfo.KeyContainerName);

        if (pinSet)
        {
          paramCSP.KeyPassword = pin;
        }

        // NoPrompt makes the provider rely on the supplied password rather than show a PIN dialog,
        // so a wrong PIN surfaces as an exception.
        paramCSP.Flags = CspProviderFlags.NoPrompt;

        // The new provider is not used further; building it without an exception is what leads to
        // the return value of 1.
        providerCSP = new RSACryptoServiceProvider(paramCSP);
      }
      catch (Exception ex)
      {
        // Cast to uint so that negative HResults compare with the unsigned error constants.
        uint errorCode = (uint)ex.HResult;

        Log.Debug("Error validating certificate PIN (" + errorCode.ToString("X") + ")", ex);

        if (errorCode == (uint)NativeMethods.SCardCodeEnum.SCARD_W_WRONG_CHV)
        {
          return -1;
        }
        else if (errorCode == SCARD_W_CHV_BLOCKED)
        {
          return -1;
        }
        else
        {
          // Any other error falls outside the documented 1/0/-1 values.
          return int.MinValue;
        }
      }

      return 1;
    }

    /// <summary>
    /// Opens a native CryptoAPI handle for the key container, optionally swaps in a PIN-carrying
    /// RSA provider, writes the PIN into the handle, then attaches the handle to the certificate
    /// context.
    /// </summary>
    internal static void SetPrivateKeyPinOld(X509Certificate2 certificate, SecureString pin, bool signature)
    {
      Log.Debug("Entering method...");

      if (certificate == null)
      {
        throw new ArgumentNullException("certificate");
      }

      bool pinSet = pin != null && pin.Length > 0;
      bool cspKeyPinSet = pinSet;

      RSACryptoServiceProvider providerCSP = (RSACryptoServiceProvider)certificate.PrivateKey;
      if (providerCSP == null)
      {
        throw new ArgumentException("certificate PrivateKey missing");
      }

      IntPtr phProvInfo = IntPtr.Zero;

      Log.DebugFormat("Method params: signature = {0}, pinSet = {1}.", signature, pinSet);

      Log.Debug("Setting certificate context private key PIN (acquire).");
      // CRYPT_SILENT is used only when a PIN is supplied; with no PIN the flags are 0.
      if (!NativeMethods.CryptAcquireContext(
        ref phProvInfo,
        providerCSP.CspKeyContainerInfo.KeyContainerName,
        providerCSP.CspKeyContainerInfo.ProviderName,
        (uint)providerCSP.CspKeyContainerInfo.ProviderType,
        (uint)(cspKeyPinSet ? NativeMethods.ContextFlags.CRYPT_SILENT : 0)))
      {
        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
      }

      Log.Debug("Setting CSP private key PIN.");
      if (signature)
      {
        CspParameters paramCSP = new CspParameters(
          (int)NativeMethods.CapiEnum.PROV_RSA_FULL,
          providerCSP.CspKeyContainerInfo.ProviderName,
          providerCSP.CspKeyContainerInfo.KeyContainerName);

        if (cspKeyPinSet)
        {
          paramCSP.KeyPassword = pin;
        }

        paramCSP.Flags = (CspProviderFlags)(cspKeyPinSet ? NativeMethods.ContextFlags.CRYPT_SILENT : 0);

        providerCSP = new RSACryptoServiceProvider(paramCSP);
        // Keeps the container's key from being deleted when this provider is disposed.
        providerCSP.PersistKeyInCsp = true;

        certificate.PrivateKey = providerCSP;
      }

      if (pinSet)
      {
        // The PIN is copied into an unmanaged ANSI buffer; the finally block zeroes and frees it
        // even if CryptSetProvParam throws.
        IntPtr pbData = Marshal.SecureStringToCoTaskMemAnsi(pin);
        try
        {
          Log.Debug("Setting certificate context private key PIN (param 1).");
          // The key-exchange PIN is set whenever a PIN is given, and the signature PIN only when
          // signature is true.
          if (!NativeMethods.CryptSetProvParam(phProvInfo, (uint)NativeMethods.ContextParam.PP_KEYEXCHANGE_PIN, pbData, 0))
          {
            throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
          }

          if (signature)
          {
            Log.Debug("Setting certificate context private key PIN (param 2).");
            if (!NativeMethods.CryptSetProvParam(phProvInfo, (uint)NativeMethods.ContextParam.PP_SIGNATURE_PIN, pbData, 0))
            {
              throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
          }
        }
        finally
        {
          if (pbData != IntPtr.Zero)
          {
            Marshal.ZeroFreeCoTaskMemAnsi(pbData);
          }
        }
      }

      Log.Debug("Setting certificate context private key PIN (property 1).");
      // A zero pointer removes any existing handle property before the next call attaches
      // phProvInfo.
      if (!NativeMethods.CertSetCertificateContextProperty(
        certificate.Handle,
        CERT_KEY_PROV_HANDLE_PROP_ID,
        0,
        IntPtr.Zero))
      {
        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
      }

      Log.Debug("Setting certificate context private key PIN (property 2).");
      if (!NativeMethods.CertSetCertificateContextProperty(
        certificate.Handle,
        CERT_KEY_PROV_HANDLE_PROP_ID,
        0,
        phProvInfo))
      {
        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
      }
    }

    /// <summary>
    /// Rebuilds the certificate's RSA provider for the same container, with the PIN as KeyPassword,
    /// without opening a native handle.
    /// </summary>
    internal static void SetPrivateKeyPin(X509Certificate2 certificate, SecureString pin)
    {
      Log.Debug("Entering method...");

      if (certificate == null)
      {
        throw new ArgumentNullException("certificate");
      }

      bool pinSet = pin != null && pin.Length > 0;
      bool cspKeyPinSet = pinSet;

      RSACryptoServiceProvider providerCSP = (RSACryptoServiceProvider)certificate.PrivateKey;
      if (providerCSP == null)
      {
        throw new ArgumentException("certificate PrivateKey missing");
      }

      Log.DebugFormat("Method params: pinSet = {0}.", pinSet);

      Log.Debug("Setting CSP private key PIN.");
      CspParameters paramCSP = new CspParameters(
        (int)NativeMethods.CapiEnum.PROV_RSA_FULL,
        providerCSP.CspKeyContainerInfo.ProviderName,
        providerCSP.CspKeyContainerInfo.KeyContainerName);

      // Selects the signature key pair (KeyNumber.Signature) in the container.
      paramCSP.KeyNumber = 2;

      if (cspKeyPinSet)
      {
        paramCSP.KeyPassword = pin;
      }

      // The native flag value is cast straight to CspProviderFlags; with no PIN the flags are 0.
      paramCSP.Flags = (CspProviderFlags)(cspKeyPinSet ? NativeMethods.ContextFlags.CRYPT_SILENT : 0);

      providerCSP = new RSACryptoServiceProvider(paramCSP);

      // Replacing PrivateKey is the only effect, and ClearPrivateKeyPin relies on it to drop the
      // PIN by passing null.
      certificate.PrivateKey = providerCSP;
    }

    #endregion
  }

  /// <summary>
  /// The destructor is called when AppDomain.CurrentDomain.ProcessExit event occurs.
  /// </summary>
  [ComVisible(false)]
  internal sealed class Destructor
  {
    ~Destructor()
    {
      // Uninitialize rechecks configuration and only drops the cacher reference.
      PinCachingUtils.Uninitialize();
    }
  }
}
