// Stand-in for what the .NET Framework does on Windows and Mono does not, on the library's smart-card and PinManager
// paths (DigSig/CryptoApi, DigSig/PinCaching):
// - X509Certificate2.PrivateKey can be set: the library attaches the card's key container (an RSACryptoServiceProvider)
//   to the certificate it read from the card. Mono's setter throws PlatformNotSupportedException.
// - A named pipe client knows how many server instances its pipe has (NumberOfServerInstances) and can wait until the
//   server has read what it wrote (WaitForPipeDrain). Mono's pipes are unix sockets (/tmp/CoreFxPipe_<name>), and both
//   throw PlatformNotSupportedException: a connected socket has its server, and a write is complete once the socket
//   took it, so the patched members answer 1 and return.
// - X509Certificate2UI.SelectFromCollection shows a window (CertificateSelectionForm); Mono's throws
//   NotImplementedException.
// Install() patches these members, under Mono only.
using System;
using System.IO.Pipes;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using HarmonyLib;

namespace MonoCard
{
    public static class CardPaths
    {
        private static bool installed;

        public static void Install()
        {
            if (installed || Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            installed = true;
            var harmony = new Harmony("MonoCard");
            harmony.Patch(typeof(X509Certificate2).GetProperty(nameof(X509Certificate2.PrivateKey)).GetSetMethod(), Prefix(nameof(SetPrivateKey)));
            harmony.Patch(typeof(NamedPipeClientStream).GetProperty(nameof(NamedPipeClientStream.NumberOfServerInstances)).GetGetMethod(),
                Prefix(nameof(NumberOfServerInstances)));
            harmony.Patch(typeof(PipeStream).GetMethod(nameof(PipeStream.WaitForPipeDrain)), Prefix(nameof(WaitForPipeDrain)));
            harmony.Patch(typeof(X509Certificate2UI).GetMethod(nameof(X509Certificate2UI.SelectFromCollection),
                    new[] { typeof(X509Certificate2Collection), typeof(string), typeof(string), typeof(X509SelectionFlag), typeof(IntPtr) }),
                new HarmonyMethod(typeof(CertificateSelectionForm).GetMethod(nameof(CertificateSelectionForm.SelectFromCollection), BindingFlags.NonPublic | BindingFlags.Static)));
        }

        private static HarmonyMethod Prefix(string name) =>
            new HarmonyMethod(typeof(CardPaths).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static));

        /// <summary>The certificate's implementation takes the key (so HasPrivateKey and TLS see it), and PrivateKey answers this very object.</summary>
        private static bool SetPrivateKey(X509Certificate2 __instance, AsymmetricAlgorithm value)
        {
            var impl = typeof(X509Certificate2).GetProperty("Impl", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).GetValue(__instance);
            impl.GetType().GetProperty("PrivateKey").SetValue(impl, value);
            typeof(X509Certificate2).GetField("lazyPrivateKey", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(__instance, value);
            return false;
        }

        private static bool NumberOfServerInstances(NamedPipeClientStream __instance, ref int __result)
        {
            if (!__instance.IsConnected)
            {
                return true;
            }
            __result = 1;
            return false;
        }

        private static bool WaitForPipeDrain(PipeStream __instance)
        {
            return !__instance.IsConnected;
        }
    }
}
