// Stand-in for what the .NET Framework's SignedXml does on Windows and Mono's does not: a Reference whose URI points
// outside the signed document (the library's "uuid:<document id>" and the stylesheet's http(s) URL) is fetched through
// WebRequest, so the WebRequest prefix "uuid" that the library registers serves the document. Mono's SignedXml (the
// corefx code) refuses such a URI. Install() patches Reference's digest computation, under Mono only, to fetch the
// resource and hash it through the reference's transforms, as the .NET Framework does.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using HarmonyLib;

namespace MonoXmlDsig
{
    public static class ExternalReferences
    {
        private static bool installed;

        public static void Install()
        {
            if (installed || Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            installed = true;
            new Harmony("MonoXmlDsig").Patch(
                typeof(Reference).GetMethod("CalculateHashValue", BindingFlags.NonPublic | BindingFlags.Instance),
                prefix: new HarmonyMethod(typeof(ExternalReferences).GetMethod(nameof(Prefix), BindingFlags.NonPublic | BindingFlags.Static)));
        }

        private static bool Prefix(Reference __instance, ref byte[] __result)
        {
            var uri = __instance.Uri;
            if (string.IsNullOrEmpty(uri) || uri[0] == '#')
            {
                return true;
            }
            using (var response = WebRequest.Create(uri).GetResponse())
            using (var input = response.GetResponseStream())
            {
                var transform = typeof(TransformChain).GetMethod("TransformToOctetStream", BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new[] { typeof(Stream), typeof(XmlResolver), typeof(string) }, null);
                using (var octets = (Stream)transform.Invoke(__instance.TransformChain, new object[] { input, new XmlUrlResolver(), uri }))
                {
                    __result = ((HashAlgorithm)CryptoConfig.CreateFromName(__instance.DigestMethod)).ComputeHash(octets);
                }
            }
            return false;
        }
    }
}
