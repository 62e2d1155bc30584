/*
 * Verifies XML digital signatures against a given X.509 certificate with SignedXml. The document
 * overload requires exactly one dsig:Signature element and passes it to the element overload,
 * which first enables detached-signature support through reflection. The overload that takes a
 * document string checks the main signature and then compares a manifest digest with a hash of
 * that string. Each overload calls CheckSignature with verifySignatureOnly true, so only the
 * signature is checked against the certificate's key and the certificate itself is not validated.
 */
using log4net;
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace TALRITIX.eHealth.IK.VarnostnaShema
{
    public class SignatureVerification
    {
        private static readonly ILog Log = Logger.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public static bool VerifyXmlSignature(XmlDocument xml, string b64EncodedCert, XmlNamespaceManager namespaceManager)
        {
            var cert = new X509Certificate2(Convert.FromBase64String(b64EncodedCert));
            return VerifyXmlSignature(xml, cert, namespaceManager);
        }

        public static bool VerifyXmlSignature(XmlDocument xml, X509Certificate2 cert, XmlNamespaceManager namespaceManager)
        {
            // The dsig prefix must be defined in namespaceManager. The single match is verified
            // with this document as context, so references inside it can resolve.
            var nlist = xml.SelectNodes("//dsig:Signature", namespaceManager);
            if (nlist.Count <= 0) throw new CryptographicException("Verification failed: No Signature was found in the document.");
            if (nlist.Count >= 2) throw new CryptographicException("Verification failed: More than one signature was found for the document.");
            return VerifyXmlSignature((XmlElement)nlist[0], cert, namespaceManager, xml);
        }

        public static bool VerifyXmlSignature(XmlElement xml, X509Certificate2 cert, XmlNamespaceManager namespaceManager, XmlDocument xmlDocument)
        {
            // Utils and s_allowDetachedSignature are non-public members of
            // System.Security.Cryptography.Xml, and if either is not found this step is skipped
            // without error. Because the field is static, setting it affects every SignedXml in
            // the process.
            var utilsType = typeof(Reference).Assembly.GetType("System.Security.Cryptography.Xml.Utils");
            if (null != utilsType)
            {
                var allowDetachedSignatureField = utilsType.GetField("s_allowDetachedSignature",
                                                                      BindingFlags.Static | BindingFlags.NonPublic);
                if (null != allowDetachedSignatureField)
                {
                    allowDetachedSignatureField.SetValue(null, true);
                }
            }
            if (xml == null) throw new ArgumentException("xml");
            if (cert == null) throw new ArgumentException("cert");

            SignedXml signedXml;
            if (xmlDocument != null)
            {
                signedXml = new SignedXml(xmlDocument);
            }
            else
            {
                signedXml = new SignedXml();
            }

            signedXml.LoadXml(xml);

            return signedXml.CheckSignature(cert, true);
        }

        public static bool VerifyXmlSignature(XmlElement xml, X509Certificate2 cert, XmlDocument xmlDocument, string document)
        {
            if (xml == null) throw new ArgumentException("xml");
            if (cert == null) throw new ArgumentException("cert");

            SignedXml signedXml;
            if (xmlDocument != null)
            {
                signedXml = new SignedXml(xmlDocument);
            }
            else
            {
                signedXml = new SignedXml();
            }

            signedXml.LoadXml(xml);

            // On failure the whole signature element is logged and false is returned without
            // checking the manifest.
            if (!signedXml.CheckSignature(cert, true))
            {
                Log.Error("Signature main reference verification failed.");
                Log.Error("Signature: " + xml.OuterXml);
                return false;
            }

            return VerifyManifestReferences(xml, document);
        }

        private static bool VerifyManifestReferences(XmlElement xml, string document)
        {
            // The signature is reparsed into its own document, so the XPath below sees only this
            // signature.
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml.OuterXml);

            var ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            var digestValueNode = xmlDoc.SelectSingleNode("//ds:Signature/ds:Object/ds:Manifest/ds:Reference/ds:DigestValue", ns);
            // Only the first manifest reference is read; when there is none, the result rests on
            // the main signature check alone.
            if (digestValueNode == null) return true;

            var digestValue = digestValueNode.InnerXml;
            // The SHA-1 hash of the UTF-8 text is written as lowercase hex (0x0a becomes 0a). The
            // 40 hex characters are then UTF-8 encoded and Base64 encoded, which gives 56
            // characters. That string must equal the DigestValue text exactly.
            var sha = new SHA1CryptoServiceProvider();
            var documentBytes = Encoding.UTF8.GetBytes(document);
            var hash = sha.ComputeHash(documentBytes);
            var hashHex = string.Empty;
            hash.ToList().ForEach(hashByte => hashHex += hashByte.ToString("x2"));
            var hashHexBytes = Encoding.UTF8.GetBytes(hashHex);
            var base64EncodedHash = Convert.ToBase64String(hashHexBytes);

            return base64EncodedHash == digestValue;
        }
    }
}
