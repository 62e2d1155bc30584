// Stand-in for the central prescription register (EER): the SOAP services prescribeService, dispenseService,
// queryService and conversationService under /ePrescription-ws/, and trans/transversion, which serve the stylesheets
// that show the register's documents. This file holds the transport: routing, the caller's SAML token, faults, the
// stylesheets and the consultation messages; EERRegister.cs holds the documents.
using System;
using System.Collections.Generic;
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
        static partial void RegisterEER(StandIn server)
        {
            Eer.Certificate = StandIn.ServerCertificate(new Uri(server.BaseUrl).Port);
            server.Route("/ePrescription-ws/", Eer.Handle);
        }
    }

    /// <summary>The signed-in caller, as its SAML token names it.</summary>
    public class User
    {
        public string IdBPI;
        public string Name;
    }

    /// <summary>An error of the register: a SOAP fault whose detail carries one warning of type E.</summary>
    public class EerException : Exception
    {
        public readonly string Code;
        public readonly string MedicineId;

        public EerException(string code, string message, string medicineId = null) : base(message)
        {
            Code = code;
            MedicineId = medicineId;
        }
    }

    public static partial class Eer
    {
        public static readonly XNamespace Ns = "http://www.mz.gov.si/eprescription";
        private static readonly XNamespace Xsd = "http://www.w3.org/2001/XMLSchema";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        private static readonly XNamespace Saml = "urn:oasis:names:tc:SAML:2.0:assertion";

        /// <summary>The stand-in's own certificate, whose key signs the SAML tokens it issues.</summary>
        public static X509Certificate2 Certificate;

        /// <summary>The version transversion reports; every version asked for stays as it was first served.</summary>
        public const string TransVersion = "1.21";

        private static readonly string[] Tips = { "p", "i", "pp", "pi", "rp" };
        private static readonly Dictionary<string, byte[]> stylesheets = new Dictionary<string, byte[]>();
        private static readonly object sync = new object();

        public static Response Handle(Request request)
        {
            var service = request.Path.TrimEnd('/').Split('/').Last();
            if (service == "trans")
            {
                var stylesheet = Stylesheet(request.QueryValue("tip"), request.QueryValue("version"));
                return stylesheet == null ? Response.Text("Ni predloge.", "text/plain", 404) : new Response { Content = stylesheet };
            }
            if (service == "transversion")
            {
                return Tips.Contains(request.QueryValue("tip")) ? Response.Text(TransVersion, "text/plain") : Response.Text("Ni predloge.", "text/plain", 404);
            }

            var operation = request.SoapOperation;
            if (operation == null)
            {
                return Soap.Fault("Client", "Zahteva ni sporočilo SOAP.");
            }
            if (operation.Name.LocalName == "ping")
            {
                return Soap.Reply(new XElement(Ns + "pingResponse", new XElement("return", "pong")));
            }
            try
            {
                var user = SignedInUser(request.Body);
                var returnSignature = (bool?)request.SoapHeader.Element(Ns + "SecurityToken").Element(Ns + "ReturnSignature") ?? false;
                lock (sync)
                {
                    return Soap.Reply(Operation(operation, user, returnSignature));
                }
            }
            catch (EerException e)
            {
                return Soap.Fault("Server", e.Message, new XElement(Ns + "fault", new XElement(Ns + "Warning", WarningContent(e.Code, e.Message, e.MedicineId))));
            }
        }

        private static XElement Operation(XElement operation, User user, bool returnSignature)
        {
            var name = operation.Name.LocalName;
            var text = operation.Value;
            switch (name)
            {
                case "preparePrescriptionRequest": return Wrapper("preparePrescriptionResponse", PreparePackage(text));
                case "prescribeWithSignatureRequest": return new XElement(Ns + "prescribeWithSignatureResponse", SubmitPackage(CdaOf(operation), Signature(operation)));
                case "cancelPrescriptionRequest": return new XElement(Ns + "cancelPrescriptionResponse", EndPackage(CdaOf(operation), Signature(operation), user, false));
                case "rejectPrescriptionRequest": return new XElement(Ns + "rejectPrescriptionResponse", EndPackage(CdaOf(operation), Signature(operation), user, true));
                case "nextIdRequestElement": return new XElement(Ns + "nextIdResponseElement", NextDispenseIds(text));
                case "prepareDispenseRequest": return Wrapper("prepareDispenseResponse", PrepareDispensing(text));
                case "dispenseWithSignatureRequest": return new XElement(Ns + "dispenseWithSignatureResponse", SubmitDispensing(CdaOf(operation), Signature(operation)));
                case "cancelDispenseRequest": return new XElement(Ns + "cancelDispenseResponse", CancelDispensing(CdaOf(operation), Signature(operation)));
                case "customQueryRequest": return new XElement(Ns + "customQueryResponse", Search(text, false));
                case "customQueryExtendedRequest": return new XElement(Ns + "customQueryExtendedResponse", Search(text, true));
                case "newConversationRequest": return new XElement(Ns + "newConversationResponse", NewConversation(operation, user));
                case "searchConversationsRequest": return new XElement(Ns + "searchConversationsResponse", SearchConversations(operation));
                case "searchSystemMessagesRequest": return new XElement(Ns + "searchSystemMessagesResponse", SystemMessages(operation, false).Select(SystemMessageRecord));
                case "markSystemMessagesAsReadRequest": return new XElement(Ns + "markSystemMessagesAsReadResponse", SystemMessages(operation, true).Select(SystemMessageRecord));
            }
            if (name.StartsWith("query") && name.EndsWith("Request"))
            {
                var kind = name.Substring(0, name.Length - "Request".Length);
                return new XElement(Ns + kind + "Response", Query(kind, text, returnSignature));
            }
            throw new EerException("REQ_01", "Neznana operacija " + name + ".");
        }

        private static string CdaOf(XElement request) => (string)request.Element(Ns + "cdaDocument");

        private static byte[] Signature(XElement request)
        {
            var signature = (string)request.Element(Ns + "signature");
            return string.IsNullOrEmpty(signature) ? null : Convert.FromBase64String(signature);
        }

        /// <summary>A CDAWrapper: the document, or none when an error (warning of type E) stops it.</summary>
        private static XElement Wrapper(string name, Tuple<string, List<XElement>> result) =>
            new XElement(Ns + name, result.Item1 == null ? null : new XElement(Ns + "cdadocument", result.Item1), result.Item2);

        private static XElement Warning(string code, string text, string medicineId = null) =>
            new XElement(Ns + "warning", WarningContent(code, text, medicineId));

        private static object[] WarningContent(string code, string text, string medicineId) => new object[]
        {
            new XElement(Ns + "faultcode", code),
            new XElement(Ns + "faulttype", "E"),
            medicineId == null ? null : new XElement(Ns + "medicineid", new XAttribute(XNamespace.Xmlns + "xsd", Xsd), new XAttribute(Xsi + "type", "xsd:string"), medicineId),
            new XElement(Ns + "faultstring", text)
        };

        /// <summary>
        /// The caller named by the SAML token in the SecurityToken header: its signature must be the stand-in's own (the
        /// security scheme signed it) and NotOnOrAfter still ahead.
        /// </summary>
        private static User SignedInUser(string envelope)
        {
            var message = new XmlDocument { PreserveWhitespace = true };
            message.LoadXml(envelope);
            var namespaces = new XmlNamespaceManager(message.NameTable);
            namespaces.AddNamespace("s", Soap.Env.NamespaceName);
            namespaces.AddNamespace("e", Ns.NamespaceName);
            var token = message.SelectSingleNode("/s:Envelope/s:Header/e:SecurityToken/*[namespace-uri() != '" + Ns.NamespaceName + "']", namespaces);
            if (token == null)
            {
                throw new EerException("SEC_01", "Klic nima varnostnega žetona; prijavite se v varnostno shemo.");
            }
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(token.OuterXml);
            var signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            var signedXml = new SignedXml(document);
            if (signatures.Count != 1)
            {
                throw new EerException("SEC_02", "Varnostni žeton ni podpisan.");
            }
            signedXml.LoadXml((XmlElement)signatures[0]);
            if (!signedXml.CheckSignature(Certificate, true))
            {
                throw new EerException("SEC_02", "Podpis varnostnega žetona ni veljaven.");
            }
            var assertion = XElement.Parse(document.OuterXml).DescendantsAndSelf(Saml + "Assertion").First();
            var notOnOrAfter = (DateTime?)assertion.Element(Saml + "Conditions")?.Attribute("NotOnOrAfter");
            if (notOnOrAfter == null || notOnOrAfter.Value.ToUniversalTime() <= DateTime.UtcNow)
            {
                throw new EerException("SEC_03", "Varnostni žeton je potekel; ponovite prijavo.");
            }
            Func<string, string> attribute = name => (string)assertion.Descendants(Saml + "Attribute")
                .FirstOrDefault(a => (string)a.Attribute("Name") == name)?.Element(Saml + "AttributeValue");
            return new User { IdBPI = attribute("IdBPI"), Name = attribute("name") };
        }

        /// <summary>
        /// The stylesheet of a kind of document (p package, i dispensing, pp cancelled package, pi cancelled dispensing,
        /// rp rejected package) at a version: the first request of a version takes the current file from the data
        /// folder, and the register keeps it unchanged, since signatures name the version they were shown with.
        /// </summary>
        public static byte[] Stylesheet(string tip, string version)
        {
            if (!Tips.Contains(tip) || string.IsNullOrEmpty(version))
            {
                return null;
            }
            lock (stylesheets)
            {
                byte[] stylesheet;
                if (!stylesheets.TryGetValue(tip + "|" + version, out stylesheet))
                {
                    stylesheets[tip + "|" + version] = stylesheet = File.ReadAllBytes(Path.Combine(StandIn.DataFolder, "eer-" + tip + ".xslt"));
                }
                return stylesheet;
            }
        }

        #region Consultations and system messages

        private class Message
        {
            public string Id, ItemId, SenderBPI, SenderName, OrganizationBPI, OrganizationName, Text;
            public string RecipientBPI; // system messages only
            public bool FromDoctor, Read;
            public DateTime Date;
        }

        private static readonly List<Message> conversations = new List<Message>();
        private static readonly List<Message> systemMessages = new List<Message>();

        private static string NewConversation(XElement request, User user)
        {
            var item = PrescribedItem((string)request.Element(Ns + "idPredpisa"));
            var message = new Message
            {
                Id = Guid.NewGuid().ToString(),
                ItemId = item.Id,
                SenderBPI = (string)request.Element(Ns + "bpiOseba") ?? user.IdBPI,
                SenderName = (string)request.Element(Ns + "osebaIme") ?? user.Name,
                OrganizationBPI = (string)request.Element(Ns + "bpiOrganizacija"),
                OrganizationName = (string)request.Element(Ns + "organizacijaIme"),
                Text = (string)request.Element(Ns + "sporocilo"),
                FromDoctor = (string)request.Element(Ns + "tipPosiljatelja") == "ZDRAVNIK",
                Date = (DateTime?)request.Element(Ns + "datum") ?? DateTime.Now
            };
            if (string.IsNullOrEmpty(message.Text))
            {
                throw new EerException("MSG_01", "Sporočilo je prazno.");
            }
            if (message.SenderBPI != user.IdBPI)
            {
                throw new EerException("SEC_04", "Pošiljatelj sporočila ni prijavljeni uporabnik.");
            }
            conversations.Add(message);
            return message.Id;
        }

        /// <summary>Answered: the other side (doctor or pharmacist) wrote later about the same prescription.</summary>
        private static bool Answered(Message message) =>
            conversations.Any(m => m.ItemId == message.ItemId && m.FromDoctor != message.FromDoctor && m.Date >= message.Date && m != message);

        private static IEnumerable<XElement> SearchConversations(XElement filter)
        {
            var status = (string)filter.Element(Ns + "status");
            foreach (var message in conversations.Where(m => Matches(filter, m)))
            {
                var answered = Answered(message);
                if (status == "ODGOVORJENO" && !answered || status == "CAKAJOC_NA_ODGOVOR" && answered)
                {
                    continue;
                }
                yield return new XElement(Ns + "conversation", Record(message), new XElement(Ns + "status", answered ? "ODGOVORJENO" : "CAKAJOC_NA_ODGOVOR"));
            }
        }

        /// <summary>The system messages to a person (and about a prescription) that the filter names; markRead marks them read.</summary>
        private static List<Message> SystemMessages(XElement filter, bool markRead)
        {
            var found = systemMessages.Where(m => Matches(filter, m)).ToList();
            found.ForEach(m => m.Read |= markRead);
            return found;
        }

        private static XElement SystemMessageRecord(Message message) =>
            new XElement(Ns + "systemMessage", Record(message), new XElement(Ns + "prebrano", message.Read));

        /// <summary>
        /// A consultation matches a person or organization that wrote in it or that the prescription comes from; a
        /// system message one that it is addressed to. Dates count only from a given start date on. An empty filter counts
        /// as not given, as in customQuery.
        /// </summary>
        private static bool Matches(XElement filter, Message message)
        {
            var item = items[message.ItemId];
            Func<string, string> value = name => string.IsNullOrEmpty((string)filter.Element(Ns + name)) ? null : (string)filter.Element(Ns + name);
            var from = (DateTime?)filter.Element(Ns + "datumOd");
            var to = (DateTime?)filter.Element(Ns + "datumDo");
            var person = value("bpiOseba");
            var organization = value("bpiOrganizacija");
            var system = message.RecipientBPI != null;
            return (value("idPredpisa") == null || value("idPredpisa") == item.Id || value("idPredpisa") == item.Document.Id)
                && (value("idPacienta") == null || value("idPacienta") == item.Document.PatientId)
                && (person == null || (system ? message.RecipientBPI == person : message.SenderBPI == person || item.Document.AuthorBPI == person))
                && (organization == null || message.OrganizationBPI == organization || item.Document.OrganizationBPI == organization)
                && (from == null || message.Date.Date >= from.Value.Date && (to == null || message.Date.Date <= to.Value.Date));
        }

        private static IEnumerable<XElement> Record(Message message)
        {
            var document = items[message.ItemId].Document;
            yield return new XElement(Ns + "idPredpisa", message.ItemId);
            yield return new XElement(Ns + "idPacienta", document.PatientId);
            yield return new XElement(Ns + "imePacienta", document.PatientName);
            yield return new XElement(Ns + "bpiOseba", message.SenderBPI);
            yield return new XElement(Ns + "osebaIme", message.SenderName);
            yield return new XElement(Ns + "bpiOrganizacija", message.OrganizationBPI);
            yield return new XElement(Ns + "organizacijaIme", message.OrganizationName);
            yield return new XElement(Ns + "datum", message.Date);
            yield return new XElement(Ns + "sporocilo", message.Text);
        }

        private static void AddSystemMessage(Item item, User sender, string organizationBPI, string organizationName, string text)
        {
            systemMessages.Add(new Message
            {
                Id = Guid.NewGuid().ToString(),
                ItemId = item.Id,
                RecipientBPI = item.Document.AuthorBPI,
                SenderBPI = sender.IdBPI,
                SenderName = sender.Name,
                OrganizationBPI = organizationBPI,
                OrganizationName = organizationName,
                Text = text,
                Date = DateTime.Now
            });
        }

        #endregion
    }
}
