/*
 * Checks DigSigHelper's verification of a user's detached XML signature. The static constructor
 * lets SignedXml read the uuid: scheme through WebRequest. Sign builds a signature over the
 * document's uuid and a stylesheet URI, with the user certificate in KeyInfo. The first test
 * verifies that signature against the same document and against a changed one. The second test
 * hands in a signature with one reference and no SignatureValue.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.Xml;
using TALRITIX.eHealth.IK.Helpers;
using Xunit;

namespace IK.Tests
{
    public class DigSigHelperTests
    {
        private const string Document =
            "<ClinicalDocument xmlns=\"urn:hl7-org:v3\"><id root=\"1.3.6.1.4.1.19376.1.5.3.4.705.0001.19\" extension=\"P-1\"/><title>Paket receptov</title></ClinicalDocument>";

        /// <summary>
        /// Runs once before the first test of the class, so the uuid prefix is registered before
        /// SignedXml resolves uuid:P-1 in Sign.
        /// </summary>
        static DigSigHelperTests()
        {
            WebRequest.RegisterPrefix("uuid", new UuidRequestCreator());
            MonoXmlDsig.ExternalReferences.Install();
        }

        /// <summary>A detached signature as the library makes it: the document by its uuid and the display transformation.</summary>
        private static string Sign(string transformationUri)
        {
            // The document's stream must be registered under the exact reference URI before the
            // signature is computed; ClearAll follows right after, so the entry lasts only for
            // this one signing.
            UuidRequestCreator.AddToStream("uuid:P-1", Document.GetStream());
            var signedXml = new SignedXml { SigningKey = StandInFixture.UserCertificate().PrivateKey };
            signedXml.AddReference(new Reference("uuid:P-1"));
            signedXml.AddReference(new Reference(transformationUri));
            signedXml.KeyInfo = new KeyInfo();
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(StandInFixture.UserCertificate()));
            signedXml.TryComputeSignature();
            UuidRequestCreator.ClearAll();
            return signedXml.GetXml().OuterXml;
        }

        [Fact]
        public void UserSignatureIsVerifiedAgainstTheDocument()
        {
            var transformation = Path.GetTempFileName();
            File.WriteAllText(transformation, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"/>");
            try
            {
                // The stylesheet is referenced as the temp file's URI with query parameters
                // appended, and finally deletes the file whether or not the assertions pass.
                var signature = Sign(new Uri(transformation).AbsoluteUri + "?tip=p&version=1");
                var certificate = DigSigHelper.GetCertificateFromSignature(signature);

                Assert.True(DigSigHelper.VerifyUserSignature(Document, signature, certificate));
                // One changed word in the title must make verification fail, so the check uses the
                // document passed in and not only the signature.
                Assert.False(DigSigHelper.VerifyUserSignature(Document.Replace("Paket", "Paket 2"), signature, certificate));
            }
            finally
            {
                File.Delete(transformation);
            }
        }

        [Fact]
        public void UserSignatureNeedsTheDocumentIdAndTwoReferences()
        {
            // With no second reference and no SignatureValue, this must be refused both for the
            // document and for one whose id root differs.
            const string oneReference = "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignedInfo><Reference URI=\"uuid:P-1\" /></SignedInfo></Signature>";

            Assert.False(DigSigHelper.VerifyUserSignature(Document.Replace("0001.19", "0001.20"), oneReference, StandInFixture.UserCertificate()));
            Assert.False(DigSigHelper.VerifyUserSignature(Document, oneReference, StandInFixture.UserCertificate()));
        }
    }
}
