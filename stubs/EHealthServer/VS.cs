// Stand-in for the security scheme (VS) of the eHealth portal: the WS-Trust STS that signs a user in and answers a
// signed SAML 2.0 assertion, the vsAdmin ping, and the announcements that a user reads and acknowledges with a signature.
// Users come from data/vs-users.xml, announcements from data/vs-announcements.xml; acknowledgements are kept in memory.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace EHealthServer
{
    public static partial class Services
    {
        public const string VsPath = "/VS.webservices/services/";
        static readonly XNamespace Wst = "http://docs.oasis-open.org/ws-sx/ws-trust/200512";
        static readonly XNamespace Saml = "urn:oasis:names:tc:SAML:2.0:assertion";
        static readonly XNamespace Wsa = "http://www.w3.org/2005/08/addressing";
        static readonly XNamespace Vs = "http://vs.mju.si/";

        /// <summary>Signed acknowledgements: (user, announcement id) -> when.</summary>
        public static readonly ConcurrentDictionary<string, DateTime> Acknowledgements = new ConcurrentDictionary<string, DateTime>();

        static X509Certificate2 stsCertificate;

        static partial void RegisterVS(StandIn server)
        {
            stsCertificate = StandIn.ServerCertificate(new Uri(server.BaseUrl).Port);
            server.Route(VsPath + "PicketLinkSTS", Sts);
            server.Route(VsPath + "vsAdmin", r =>
            {
                var ping = r.SoapOperation;
                if (ping?.Name != Vs + "ping") return Soap.Fault("Client", "Unknown operation");
                return Soap.Reply(new XElement(Vs + "pingResponse", new XAttribute(XNamespace.Xmlns + "ns2", Vs),
                    new XElement("return", int.Parse(ping.Element("value").Value) + 1)));
            });
            server.Route(VsPath + "announcements", Announcements);
        }

        static XElement VsData(string file) => XDocument.Load(Path.Combine(StandIn.DataFolder, file)).Root;

        static Response Sts(Request r)
        {
            var rst = r.SoapOperation;
            if (rst?.Name != Wst + "RequestSecurityToken" || rst.Element(Wst + "RequestType")?.Value != Wst.NamespaceName + "/Issue")
                return Soap.Fault("Client", "Expected a WS-Trust Issue request");
            // The token is always for the first user in data/vs-users.xml, whatever credentials
            // the request carries or even with none, whereas a real STS issues a token only for
            // the user it has authenticated.
            var user = VsData("vs-users.xml").Elements("user").First();
            var appliesTo = rst.Descendants(Wsa + "Address").FirstOrDefault()?.Value ?? "";
            var now = DateTime.UtcNow;
            var expires = now.AddMinutes((int)user.Attribute("tokenMinutes"));
            var id = "ID_" + Guid.NewGuid();
            Func<string, object, XElement> attribute = (name, value) =>
                new XElement(Saml + "Attribute", new XAttribute("Name", name), new XElement(Saml + "AttributeValue", value));
            var assertion = new XElement(Saml + "Assertion", new XAttribute(XNamespace.Xmlns + "saml", Saml),
                new XAttribute("ID", id), new XAttribute("IssueInstant", now.ToString("s") + "Z"), new XAttribute("Version", "2.0"),
                new XElement(Saml + "Issuer", "PicketLinkSTS"),
                new XElement(Saml + "Subject", new XElement(Saml + "NameID", (string)user.Attribute("certificate")),
                    new XElement(Saml + "SubjectConfirmation", new XAttribute("Method", "urn:oasis:names:tc:SAML:2.0:cm:holder-of-key"))),
                new XElement(Saml + "Conditions", new XAttribute("NotBefore", now.ToString("s") + "Z"), new XAttribute("NotOnOrAfter", expires.ToString("s") + "Z"),
                    new XElement(Saml + "AudienceRestriction", new XElement(Saml + "Audience", appliesTo))),
                new XElement(Saml + "AttributeStatement",
                    attribute("IdBPI", (string)user.Attribute("idBPI")),
                    attribute("id", (string)user.Attribute("id")),
                    attribute("name", (string)user.Attribute("name")),
                    attribute("bpiRoleFormat", "2.0"),
                    new XElement(Saml + "Attribute", new XAttribute("Name", "roleWithBPI"), user.Elements("role").Select(role =>
                        new XElement(Saml + "AttributeValue", (string)role.Attribute("name") + "|" + ((string)role.Attribute("institutions")).Replace(' ', '|'))))));
            var envelope = new XElement(Soap.Env + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.Env), new XElement(Soap.Env + "Body",
                new XElement(Wst + "RequestSecurityTokenResponseCollection", new XAttribute(XNamespace.Xmlns + "wst", Wst),
                    new XElement(Wst + "RequestSecurityTokenResponse",
                        new XElement(Wst + "TokenType", "http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0"),
                        new XElement(Wst + "RequestedSecurityToken", assertion)))));

            // Signed with the key of the TLS certificate, which is the first one the client checks the assertion with.
            var doc = new XmlDocument();
            doc.LoadXml(envelope.ToString(SaveOptions.DisableFormatting));
            var signed = new SignedXml(doc) { SigningKey = stsCertificate.PrivateKey };
            signed.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signed.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            var reference = new Reference("#" + id) { DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signed.AddReference(reference);
            signed.KeyInfo = new KeyInfo();
            signed.KeyInfo.AddClause(new KeyInfoX509Data(stsCertificate));
            signed.ComputeSignature();
            var issuer = doc.GetElementsByTagName("Issuer", Saml.NamespaceName)[0];
            issuer.ParentNode.InsertAfter(doc.ImportNode(signed.GetXml(), true), issuer);
            return Response.Text(doc.OuterXml);
        }

        static Response Announcements(Request r)
        {
            var operation = r.SoapOperation;
            var certificate = new X509Certificate2(Convert.FromBase64String(operation.Element("certificate").Value));
            if (certificate.Issuer != stsCertificate.Issuer) return Soap.Fault("Server", "User certificate unknown CA");
            var user = certificate.GetNameInfo(X509NameType.SimpleName, false);
            if (!VsData("vs-users.xml").Elements("user").Any(u => (string)u.Attribute("certificate") == user))
                return Soap.Fault("Server", "User does not exist");
            var now = DateTime.Now;
            var announcements = VsData("vs-announcements.xml").Elements("announcement")
                .Where(a => ((string)a.Attribute("users")).Split(',').Select(u => u.Trim()).Contains(user)
                    && (DateTime)a.Attribute("validFrom") <= now && now <= (DateTime)a.Attribute("validTo"));

            if (operation.Name == Vs + "GetAnnouncements")
            {
                return Soap.Reply(new XElement(Vs + "GetAnnouncementsResponse",
                    announcements.Where(a => !Acknowledgements.ContainsKey(user + "|" + (string)a.Attribute("id"))).Select(a => new XElement("return",
                        new XElement("announcementId", (string)a.Attribute("id")),
                        new XElement("sigRequired", (string)a.Attribute("sigRequired")),
                        new XElement("validFrom", (string)a.Attribute("validFrom")),
                        new XElement("validTo", (string)a.Attribute("validTo")),
                        new XElement("announcement", Convert.ToBase64String(Encoding.UTF8.GetBytes(a.Value)))))));
            }
            if (operation.Name != Vs + "SubmitSignedAnnouncement") return Soap.Fault("Client", "Unknown operation");

            var id = operation.Element("announcementId").Value;
            var announcement = announcements.FirstOrDefault(a => (string)a.Attribute("id") == id);
            if (announcement == null) return Soap.Fault("Client", "Unknown announcement " + id);
            // The signature must be the user's (made with this certificate's key) and must cover this announcement's text.
            var signatureDoc = new XmlDocument { PreserveWhitespace = true };
            signatureDoc.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(operation.Element("signature").Value)));
            var signature = new SignedXml(signatureDoc);
            signature.LoadXml(signatureDoc.DocumentElement);
            var signedCopy = signatureDoc.GetElementsByTagName("announcement").OfType<XmlElement>().FirstOrDefault();
            if (!signature.CheckSignature(certificate, true) || signedCopy == null
                || signedCopy.GetAttribute("id") != id || signedCopy.InnerText != announcement.Value)
                return Soap.Fault("Client", "Invalid signature");
            Acknowledgements[user + "|" + id] = DateTime.Now;
            return Soap.Reply(new XElement(Vs + "SubmitSignedAnnouncementResponse",
                new XElement("acknowledged", "true"), new XElement("deferred", "false")));
        }
    }
}
