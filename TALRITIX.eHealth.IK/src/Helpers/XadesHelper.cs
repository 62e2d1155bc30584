/*
 * Produces a detached XAdES-BES signature over a byte array. Sign builds two trees in one scratch
 * XmlDocument. The first is a ds:Manifest whose single reference names the document id and carries
 * its digest. The second is xades:QualifyingProperties with the signing time and the signer
 * certificate's digest, issuer and serial. Each tree is wrapped as a ds:Object, SignedInfo
 * references both objects, and the result is signed with the certificate's RSA key. The document
 * bytes themselves never enter the signature; only their digest does.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Ločen podpis dokumenta v obliki XAdES-BES: dokument je v podpisu naveden v ds:Manifest (z id-jem dokumenta in
    /// povzetkom SHA-1, zapisanim šestnajstiško in nato v Base64, kot ga preverja SignatureVerification), SignedInfo pa
    /// podpiše objekta z manifestom in z lastnostmi podpisa (čas podpisa in potrdilo podpisnika).
    /// </summary>
    public static class XadesHelper
    {
        private const string XadesNamespace = "http://uri.etsi.org/01903/v1.3.2#";

        public static XmlDocument Sign(byte[] dokument, string idPodpisa, string idDokumenta, X509Certificate2 potrdilo, DateTime? casPodpisa, bool pinProtected)
        {
            var xml = new XmlDocument();
            var manifest = xml.CreateElement("ds", "Manifest", SignedXml.XmlDsigNamespaceUrl);
            var reference = (XmlElement)manifest.AppendChild(xml.CreateElement("ds", "Reference", SignedXml.XmlDsigNamespaceUrl));
            // The URI is the document id as given, with no "#" prefix, so it points outside the
            // signature.
            reference.SetAttribute("URI", idDokumenta);
            var digestMethod = (XmlElement)reference.AppendChild(xml.CreateElement("ds", "DigestMethod", SignedXml.XmlDsigNamespaceUrl));
            digestMethod.SetAttribute("Algorithm", SignedXml.XmlDsigSHA1Url);
            reference.AppendChild(xml.CreateElement("ds", "DigestValue", SignedXml.XmlDsigNamespaceUrl)).InnerText = HexDigest(dokument);

            var qualifying = xml.CreateElement("xades", "QualifyingProperties", XadesNamespace);
            // Target names the signature by the same idPodpisa that is set as Signature.Id below,
            // tying the properties to this signature.
            qualifying.SetAttribute("Target", "#" + idPodpisa);
            var properties = (XmlElement)qualifying.AppendChild(xml.CreateElement("xades", "SignedProperties", XadesNamespace));
            var signatureProperties = properties.AppendChild(xml.CreateElement("xades", "SignedSignatureProperties", XadesNamespace));
            signatureProperties.AppendChild(xml.CreateElement("xades", "SigningTime", XadesNamespace)).InnerText =
                XmlConvert.ToString(casPodpisa ?? DateTime.Now, XmlDateTimeSerializationMode.Local);
            var cert = signatureProperties.AppendChild(xml.CreateElement("xades", "SigningCertificate", XadesNamespace))
                .AppendChild(xml.CreateElement("xades", "Cert", XadesNamespace));
            var certDigest = cert.AppendChild(xml.CreateElement("xades", "CertDigest", XadesNamespace));
            var certDigestMethod = (XmlElement)certDigest.AppendChild(xml.CreateElement("ds", "DigestMethod", SignedXml.XmlDsigNamespaceUrl));
            // The certificate digest is SHA-256 over the certificate's raw DER bytes, independent
            // of the SHA-1 used for the document digest.
            certDigestMethod.SetAttribute("Algorithm", SignedXml.XmlDsigSHA256Url);
            using (var sha256 = SHA256.Create())
            {
                certDigest.AppendChild(xml.CreateElement("ds", "DigestValue", SignedXml.XmlDsigNamespaceUrl)).InnerText =
                    Convert.ToBase64String(sha256.ComputeHash(potrdilo.RawData));
            }
            var issuerSerial = cert.AppendChild(xml.CreateElement("xades", "IssuerSerial", XadesNamespace));
            issuerSerial.AppendChild(xml.CreateElement("ds", "X509IssuerName", SignedXml.XmlDsigNamespaceUrl)).InnerText = potrdilo.Issuer;
            issuerSerial.AppendChild(xml.CreateElement("ds", "X509SerialNumber", SignedXml.XmlDsigNamespaceUrl)).InnerText =
                new System.Numerics.BigInteger(potrdilo.GetSerialNumber().Concat(new byte[] { 0 }).ToArray()).ToString();

            var signedXml = new SignedXml { SigningKey = potrdilo.GetRSAPrivateKey() };
            signedXml.Signature.Id = idPodpisa;
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            // SignedXml brez dokumenta najde sklic "#id" le med elementi ds:Object, zato sklica kažeta na objekta.
            signedXml.AddObject(new DataObject { Id = idPodpisa + "-Manifest", Data = Nodes(manifest) });
            signedXml.AddObject(new DataObject { Id = idPodpisa + "-SignedProperties", Data = Nodes(qualifying) });
            signedXml.AddReference(NewReference(idPodpisa + "-Manifest"));
            signedXml.AddReference(NewReference(idPodpisa + "-SignedProperties"));
            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(potrdilo));
            signedXml.KeyInfo = keyInfo;
            signedXml.TryComputeSignature(pinProtected);

            var podpis = new XmlDocument();
            // Imports the signature element into a fresh document, where it becomes the root.
            podpis.AppendChild(podpis.ImportNode(signedXml.GetXml(), true));
            return podpis;
        }

        private static Reference NewReference(string id)
        {
            // Each reference uses a SHA-256 digest after exclusive canonicalization.
            var reference = new Reference("#" + id) { DigestMethod = SignedXml.XmlDsigSHA256Url };
            reference.AddTransform(new XmlDsigExcC14NTransform());
            return reference;
        }

        private static XmlNodeList Nodes(XmlElement element)
        {
            // Moving the element under a throwaway holder yields an XmlNodeList holding just that
            // element, the type DataObject.Data takes; the holder itself is not emitted.
            var holder = element.OwnerDocument.CreateElement("holder");
            holder.AppendChild(element);
            return holder.ChildNodes;
        }

        private static string HexDigest(byte[] dokument)
        {
            using (var sha1 = SHA1.Create())
            {
                // SHA-1 yields 20 bytes, which become 40 lowercase hex characters. Those
                // characters are UTF-8 encoded and then Base64 encoded into 56 characters.
                var hex = string.Concat(sha1.ComputeHash(dokument).Select(b => b.ToString("x2")));
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(hex));
            }
        }
    }
}
