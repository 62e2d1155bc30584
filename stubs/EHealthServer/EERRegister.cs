// Stand-in for the central prescription register (EER): its documents. Prescription packages and dispensings are
// prepared (checked, given the register's ids), submitted with a signature that the register verifies, cancelled or
// rejected; prescriptions keep their status and remaining repeats as dispensings come and go. All in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace EHealthServer
{
    public static partial class Eer
    {
        private static readonly XNamespace Hl7 = "urn:hl7-org:v3";
        private const string Oid = "1.3.6.1.4.1.19376.1.5.3.4.705.0001";
        private const string PackageRoot = Oid + ".19", DispensingRoot = Oid + ".22", ZzzsRoot = Oid + ".1", BpiRoot = Oid + ".2";
        private const int ValidDays = 30;

        /// <summary>A package ("p") or a dispensing ("i"), prepared and then submitted.</summary>
        private class Document
        {
            public string Id, Kind, Cda, PatientId, PatientName, Emso, AuthorBPI, AuthorName, OrganizationBPI, OrganizationName;
            public byte[] Signature;
            public bool Submitted;
            public DateTime Date;
            public List<Item> Items = new List<Item>();
        }

        /// <summary>A prescribed medicine of a package, or a dispensed medicine of a dispensing.</summary>
        private class Item
        {
            public string Id, DrugCode, DrugName, Reason;
            public Document Document;
            public int Repeats, Dispensed, Preparations;
            public bool Revoked, Rejected;
            // dispensed medicines
            public Item Prescription;
            public bool Preparation, Cancelled;

            public string Status =>
                Revoked ? (Dispensed > 0 ? "DelnoPorabljenRazveljavljen" : "Razveljavljen")
                : Rejected ? (Dispensed > 0 ? "DelnoPorabljenZavrnjen" : "Zavrnjen")
                : Preparations > 0 ? "VPripravi"
                : Dispensed == 0 ? "Predpisan" : Dispensed > Repeats ? "Porabljen" : "DelnoPorabljen";

            /// <summary>The first dispensing is no repeat; a cancelled or rejected prescription has none left.</summary>
            public int RemainingRepeats => Revoked || Rejected ? 0 : Math.Max(0, Math.Min(Repeats, Repeats + 1 - Dispensed));

            public DateTime ValidUntil => Document.Date.Date.AddDays(ValidDays);
        }

        private static readonly Dictionary<string, Document> documents = new Dictionary<string, Document>();
        private static readonly Dictionary<string, Item> items = new Dictionary<string, Item>();
        private static readonly HashSet<string> issuedDispenseIds = new HashSet<string>();

        private static string NewId() => Guid.NewGuid().ToString();

        #region The CDA document as the library's creator writes it

        /// <summary>
        /// A CDA document: the header names document, patient, author and organization; the body holds the document's
        /// data as organizers (code: the model's property) of observations (code: property, value).
        /// </summary>
        private class Cda
        {
            public XElement Root, Data;
            private string idRoot;

            /// <summary>The document, or null with an error added to warnings (or thrown, when warnings is null).</summary>
            public static Cda Read(string text, string idRoot, string kind, List<XElement> warnings = null)
            {
                string error = null;
                var cda = new Cda { idRoot = idRoot };
                try
                {
                    cda.Root = XElement.Parse(text ?? string.Empty);
                }
                catch (XmlException)
                {
                }
                cda.Data = cda.Root?.Elements(Hl7 + "component").Elements(Hl7 + "structuredBody").Elements(Hl7 + "component")
                    .Elements(Hl7 + "section").Elements(Hl7 + "entry").Elements(Hl7 + "organizer").FirstOrDefault();
                if (cda.Root?.Name != Hl7 + "ClinicalDocument" || Code(cda.Data) != kind || cda.Root.Elements(Hl7 + "id").All(i => (string)i.Attribute("root") != idRoot))
                    error = "Dokument ni dokument HL7 CDA vrste " + kind + ".";
                else if (string.IsNullOrEmpty(cda.PatientId))
                    error = "Dokument nima identifikatorja pacienta (ZZZS).";
                else if (string.IsNullOrEmpty(cda.AuthorBPI) || string.IsNullOrEmpty(cda.OrganizationBPI))
                    error = "Dokument nima BPI avtorja in organizacije.";
                if (error == null)
                    return cda;
                if (warnings == null)
                    throw new EerException("CDA_01", error);
                warnings.Add(Warning("CDA_01", error));
                return null;
            }

            /// <summary>The document's id, in the header and in the data.</summary>
            public string Id
            {
                get { return (string)IdElement.Attribute("extension"); }
                set
                {
                    IdElement.SetAttributeValue("extension", value);
                    SetValue(Data, "Id", value);
                }
            }

            private XElement IdElement => Root.Elements(Hl7 + "id").First(i => (string)i.Attribute("root") == idRoot);
            private XElement Author => Root.Element(Hl7 + "author")?.Element(Hl7 + "assignedAuthor");
            private XElement Organization => Author?.Element(Hl7 + "representedOrganization");

            public string PatientId => Extension(Root.Element(Hl7 + "recordTarget")?.Element(Hl7 + "patientRole"), ZzzsRoot);
            public string PatientName => Name(Root.Element(Hl7 + "recordTarget")?.Element(Hl7 + "patientRole")?.Element(Hl7 + "patient"));
            public string AuthorBPI => Extension(Author, BpiRoot);
            public string AuthorName => Name(Author?.Element(Hl7 + "assignedPerson"));
            public string OrganizationBPI => Extension(Organization, BpiRoot);
            public string OrganizationName => (string)Organization?.Element(Hl7 + "name");
            public DateTime Date => DateTime.ParseExact((string)Root.Element(Hl7 + "effectiveTime").Attribute("value"), "yyyyMMddHHmmss", null);

            /// <summary>The reason of a cancellation or rejection, or null when the document is none.</summary>
            public string Reason => (string)Root.Descendants(Hl7 + "section").FirstOrDefault(s => Code(s) == "RazlogStornacije")?.Element(Hl7 + "text");

            public List<XElement> Items(string code) => Organizers(Data, code).ToList();

            private static string Extension(XElement owner, string root) =>
                (string)owner?.Elements(Hl7 + "id").FirstOrDefault(i => (string)i.Attribute("root") == root)?.Attribute("extension");

            private static string Name(XElement owner) =>
                owner == null ? null : string.Join(" ", owner.Elements(Hl7 + "name").Elements().Select(n => n.Value));
        }

        private static string Code(XElement element) => (string)element?.Element(Hl7 + "code")?.Attribute("code");

        private static IEnumerable<XElement> Organizers(XElement organizer, string code) =>
            organizer?.Elements(Hl7 + "component").Elements(Hl7 + "organizer").Where(o => Code(o) == code) ?? Enumerable.Empty<XElement>();

        /// <summary>The value of an observation of the organizer: text, or the value or code attribute.</summary>
        private static string Value(XElement organizer, string code)
        {
            var value = organizer?.Elements(Hl7 + "component").Elements(Hl7 + "observation").FirstOrDefault(o => Code(o) == code)?.Element(Hl7 + "value");
            return value == null ? null : (string)value.Attribute("value") ?? (string)value.Attribute("code") ?? value.Value;
        }

        private static void SetValue(XElement organizer, string code, string text)
        {
            var observation = organizer.Elements(Hl7 + "component").Elements(Hl7 + "observation").FirstOrDefault(o => Code(o) == code);
            if (observation == null)
            {
                organizer.Element(Hl7 + "statusCode").AddAfterSelf(new XElement(Hl7 + "component", observation = new XElement(Hl7 + "observation",
                    new XAttribute("classCode", "OBS"), new XAttribute("moodCode", "EVN"),
                    new XElement(Hl7 + "code", new XAttribute("code", code), new XAttribute("codeSystem", Oid + ".100")))));
            }
            observation.Elements(Hl7 + "value").Remove();
            observation.Add(new XElement(Hl7 + "value", new XAttribute(Xsi + "type", "ST"), text));
        }

        /// <summary>The document's header data and its items, from the CDA (items keep the ids the CDA gives them).</summary>
        private static void Fill(Document document, Cda cda, string itemCode)
        {
            document.Cda = cda.Root.ToString();
            document.Date = cda.Date;
            document.PatientId = cda.PatientId;
            document.PatientName = cda.PatientName;
            document.Emso = Value(Organizers(cda.Data, "Pacient").FirstOrDefault(), "EMSO");
            document.AuthorBPI = cda.AuthorBPI;
            document.AuthorName = cda.AuthorName;
            document.OrganizationBPI = cda.OrganizationBPI;
            document.OrganizationName = cda.OrganizationName;
            document.Items = cda.Items(itemCode).Select(o =>
            {
                var drug = Organizers(o, "Zdravilo").FirstOrDefault();
                var prescriptionId = Value(o, "IdPredpisaZdravila");
                return new Item
                {
                    Id = Value(o, "Id"),
                    Document = document,
                    DrugCode = Value(drug, "NacionalnaSifra") ?? Value(Organizers(drug, "MagistralniPripravek").FirstOrDefault(), "Sifra"),
                    DrugName = Value(drug, "PoimenovanjeZdravila"),
                    Repeats = int.Parse(Value(o, "SteviloPredpisanihPonovitev") ?? "0"),
                    Prescription = Value(o, "IzdajaBrezElektronskegaPredpisa") == "true" || prescriptionId == null ? null : PrescribedItem(prescriptionId),
                    Preparation = Value(o, "PripravaZdravila") == "true"
                };
            }).ToList();
        }

        #endregion

        #region prescribeService

        private static Tuple<string, List<XElement>> PreparePackage(string text)
        {
            var warnings = new List<XElement>();
            var cda = Cda.Read(text, PackageRoot, "PaketReceptov", warnings);
            var medicines = cda?.Items("PredpisanaZdravila") ?? new List<XElement>();
            if (cda != null && medicines.Count == 0)
            {
                warnings.Add(Warning("CDA_02", "Paket nima predpisanih zdravil."));
            }
            foreach (var medicine in medicines)
            {
                var drug = Organizers(medicine, "Zdravilo").FirstOrDefault();
                var localId = Value(medicine, "LokalniId") ?? (medicines.IndexOf(medicine) + 1).ToString();
                int repeats;
                if (Value(drug, "NacionalnaSifra") == null && !Organizers(drug, "MagistralniPripravek").Any())
                    warnings.Add(Warning("CDA_03", "Predpisano zdravilo nima nacionalne šifre ali magistralnega pripravka.", localId));
                if (!int.TryParse(Value(medicine, "SteviloPredpisanihPonovitev") ?? "0", out repeats) || repeats < 0)
                    warnings.Add(Warning("CDA_04", "Število ponovitev ni veljavno.", localId));
            }
            if (warnings.Any())
            {
                return Tuple.Create((string)null, warnings);
            }

            var document = new Document { Id = NewId(), Kind = "p" };
            cda.Id = document.Id;
            foreach (var medicine in medicines)
            {
                SetValue(medicine, "Id", NewId());
                SetValue(medicine, "IdPaketaReceptov", document.Id);
            }
            Fill(document, cda, "PredpisanaZdravila");
            documents[document.Id] = document;
            return Tuple.Create(document.Cda, warnings);
        }

        /// <summary>A prepared document submitted with its signature; the medicines must be those the register prepared.</summary>
        private static Document Prepared(Cda cda, string kind, string itemCode)
        {
            Document document;
            if (!documents.TryGetValue(cda.Id ?? string.Empty, out document) || document.Kind != kind || document.Submitted)
            {
                throw new EerException("DOC_01", "Dokument " + cda.Id + " ni pripravljen na registru ali je že oddan.");
            }
            if (!cda.Items(itemCode).Select(o => Value(o, "Id")).OrderBy(i => i).SequenceEqual(document.Items.Select(i => i.Id).OrderBy(i => i)))
            {
                throw new EerException("DOC_02", "Zdravila dokumenta se ne ujemajo s pripravljenimi na registru.");
            }
            return document;
        }

        private static string SubmitPackage(string text, byte[] signature)
        {
            var cda = Cda.Read(text, PackageRoot, "PaketReceptov");
            var document = Prepared(cda, "p", "PredpisanaZdravila");
            VerifySignature(text, cda.Id, signature, "p");
            Fill(document, cda, "PredpisanaZdravila");
            document.Cda = text;
            document.Signature = signature;
            document.Submitted = true;
            document.Items.ForEach(i => items[i.Id] = i);
            return string.Empty;
        }

        private static Item PrescribedItem(string id)
        {
            Item item;
            if (id == null || !items.TryGetValue(id, out item) || item.Document.Kind != "p")
            {
                throw new EerException("DOC_03", "Predpis " + id + " ne obstaja.", id);
            }
            return item;
        }

        /// <summary>
        /// Cancels (the prescribing doctor) or rejects (a pharmacist) the prescriptions that the signed document lists;
        /// one that is dispensed in full or in preparation can't be, nor one already cancelled or rejected. A rejection
        /// leaves a system message to the prescribing doctor.
        /// </summary>
        private static string EndPackage(string text, byte[] signature, User user, bool reject)
        {
            var cda = Cda.Read(text, PackageRoot, "PaketReceptov");
            if (cda.Reason == null)
            {
                throw new EerException("CDA_05", "Dokument nima razloga razveljavitve.");
            }
            VerifySignature(text, cda.Id, signature, reject ? "rp" : "pp");
            var targets = cda.Items("PredpisanaZdravila").Select(o => PrescribedItem(Value(o, "Id"))).ToList();
            foreach (var item in targets)
            {
                if (item.Revoked || item.Rejected)
                    throw new EerException("DATA_27", "Recept " + item.Id + " je že razveljavljen ali zavrnjen.", item.Id);
                if (item.Status == "Porabljen" || item.Status == "VPripravi")
                    throw new EerException("DATA_22", "Recepta " + item.Id + " ni več mogoče razveljaviti.", item.Id);
                if (!reject && item.Document.AuthorBPI != user.IdBPI)
                    throw new EerException("SEC_05", "Recept lahko razveljavi le zdravnik, ki ga je predpisal.", item.Id);
            }
            foreach (var item in targets)
            {
                item.Revoked |= !reject;
                item.Rejected |= reject;
                item.Reason = cda.Reason;
                if (reject)
                {
                    AddSystemMessage(item, user, cda.OrganizationBPI, cda.OrganizationName, "Recept " + item.Id + " (" + item.DrugName + ") je zavrnjen: " + cda.Reason);
                }
            }
            return string.Empty;
        }

        #endregion

        #region dispenseService

        private static string NextDispenseIds(string count)
        {
            int n;
            var ids = Enumerable.Range(0, int.TryParse(count, out n) && n > 0 ? n : 1).Select(_ => NewId()).ToList();
            ids.ForEach(i => issuedDispenseIds.Add(i));
            return string.Join(",", ids);
        }

        /// <summary>Why the prescription can't be dispensed to this patient now, or null.</summary>
        private static string NotDispensable(Item prescription, string patientId)
        {
            if (prescription.Document.PatientId != patientId) return "Recept ni predpisan temu pacientu.";
            if (prescription.Revoked || prescription.Rejected || prescription.Status == "Porabljen") return "Recepta ni mogoče izdati (" + prescription.Status + ").";
            if (prescription.ValidUntil < DateTime.Today) return "Recept je potekel.";
            return null;
        }

        private static Tuple<string, List<XElement>> PrepareDispensing(string text)
        {
            var warnings = new List<XElement>();
            var cda = Cda.Read(text, DispensingRoot, "IzdajaZdravila", warnings);
            var medicines = cda?.Items("IzdanaZdravila") ?? new List<XElement>();
            if (cda != null && medicines.Count == 0)
            {
                warnings.Add(Warning("CDA_02", "Izdaja nima izdanih zdravil."));
            }
            foreach (var medicine in medicines.Where(m => Value(m, "IzdajaBrezElektronskegaPredpisa") != "true"))
            {
                var id = Value(medicine, "IdPredpisaZdravila");
                Item prescription;
                var error = id == null || !items.TryGetValue(id, out prescription) || prescription.Document.Kind != "p"
                    ? "Predpis " + id + " ne obstaja." : NotDispensable(prescription, cda.PatientId);
                if (error != null)
                    warnings.Add(Warning("DISP_01", error, id));
            }
            if (warnings.Any())
            {
                return Tuple.Create((string)null, warnings);
            }

            var document = new Document { Id = issuedDispenseIds.Remove(cda.Id ?? string.Empty) ? cda.Id : NewId(), Kind = "i" };
            cda.Id = document.Id;
            medicines.ForEach(m => SetValue(m, "Id", NewId()));
            Fill(document, cda, "IzdanaZdravila");
            documents[document.Id] = document;
            return Tuple.Create(document.Cda, warnings);
        }

        /// <summary>A dispensing needs a signature when one of its medicines comes from an electronic prescription.</summary>
        private static void VerifyDispensingSignature(string text, Cda cda, byte[] signature, IEnumerable<Item> medicines, string tip)
        {
            if (signature != null || medicines.Any(m => m.Prescription != null))
            {
                VerifySignature(text, cda.Id, signature, tip);
            }
        }

        private static string SubmitDispensing(string text, byte[] signature)
        {
            var cda = Cda.Read(text, DispensingRoot, "IzdajaZdravila");
            var document = Prepared(cda, "i", "IzdanaZdravila");
            Fill(document, cda, "IzdanaZdravila");
            VerifyDispensingSignature(text, cda, signature, document.Items, "i");
            var error = document.Items.Where(m => m.Prescription != null).Select(m => NotDispensable(m.Prescription, document.PatientId)).FirstOrDefault(e => e != null);
            if (error != null)
            {
                throw new EerException("DISP_01", error);
            }
            foreach (var medicine in document.Items.Where(m => m.Prescription != null))
            {
                if (medicine.Preparation)
                {
                    medicine.Prescription.Preparations++;
                }
                else
                {
                    medicine.Prescription.Dispensed++;
                    medicine.Prescription.Preparations = 0;
                }
            }
            document.Cda = text;
            document.Signature = signature;
            document.Submitted = true;
            document.Items.ForEach(i => items[i.Id] = i);
            return string.Empty;
        }

        /// <summary>Cancels the dispensed medicines that the signed document lists; their prescriptions get the dispensing back.</summary>
        private static string CancelDispensing(string text, byte[] signature)
        {
            var cda = Cda.Read(text, DispensingRoot, "IzdajaZdravila");
            if (cda.Reason == null)
            {
                throw new EerException("CDA_05", "Dokument nima razloga razveljavitve.");
            }
            var targets = cda.Items("IzdanaZdravila").Select(o =>
            {
                Item item;
                var id = Value(o, "Id");
                if (id == null || !items.TryGetValue(id, out item) || item.Document.Kind != "i")
                    throw new EerException("DOC_03", "Izdano zdravilo " + id + " ne obstaja.", id);
                if (item.Cancelled)
                    throw new EerException("DATA_27", "Izdaja zdravila " + id + " je že razveljavljena.", id);
                return item;
            }).ToList();
            VerifyDispensingSignature(text, cda, signature, targets, "pi");
            foreach (var item in targets)
            {
                item.Cancelled = true;
                if (item.Prescription != null && item.Preparation)
                    item.Prescription.Preparations = Math.Max(0, item.Prescription.Preparations - 1);
                else if (item.Prescription != null)
                    item.Prescription.Dispensed--;
            }
            return string.Empty;
        }

        #endregion

        #region queryService

        /// <summary>A submitted document by its id, or the one holding an item, and with it the prescriptions' state.</summary>
        private static IEnumerable<XElement> Query(string kind, string id, bool returnSignature)
        {
            Document document = null;
            Item item;
            var byItem = items.TryGetValue(id ?? string.Empty, out item) ? item.Document : null;
            documents.TryGetValue(id ?? string.Empty, out document);
            switch (kind)
            {
                case "queryPrescriptionByGeneratedId": break;
                case "queryPrescriptionById": document = document ?? byItem; break;
                case "queryPrescriptionByItemId": document = byItem; break;
                case "queryDispenseById": break;
                case "queryDispenseByItemId": document = byItem; break;
                default: throw new EerException("REQ_01", "Neznana operacija " + kind + ".");
            }
            if (document == null || !document.Submitted || document.Kind != (kind.StartsWith("queryDispense") ? "i" : "p"))
            {
                yield break;
            }
            yield return new XElement(Ns + "cda", document.Cda);
            if (returnSignature && document.Signature != null)
            {
                yield return new XElement(Ns + "cdaSignature", Convert.ToBase64String(document.Signature));
            }
            if (document.Kind == "p")
            {
                yield return new XElement(Ns + "PrescriptionMetadata", document.Items.Select(i => new XElement(Ns + "item",
                    new XElement(Ns + "itemId", i.Id),
                    new XElement(Ns + "status", i.Status),
                    new XElement(Ns + "validUntil", i.ValidUntil),
                    new XElement(Ns + "remainingRepeats", i.RemainingRepeats),
                    i.Reason == null ? null : new XElement(Ns + "revocationReason", i.Reason))));
            }
        }

        /// <summary>
        /// The submitted prescriptions that the PrescriptionQuery's conditions (patient, EMSO, doctor, organization,
        /// dates) name; the extended query adds the state of their consultations and system messages.
        /// </summary>
        private static string Search(string text, bool extended)
        {
            var filter = XElement.Parse(text);
            Func<string, string> value = name => (string)filter.Element(Ns + name);
            var from = (DateTime?)filter.Element(Ns + "datumOd");
            var to = (DateTime?)filter.Element(Ns + "datumDo");
            if (new[] { "idPacienta", "emso", "bpiOseba", "bpiOrganizacija" }.All(n => string.IsNullOrEmpty(value(n))))
            {
                throw new EerException("QRY_01", "Iskanje potrebuje pacienta, zdravnika ali organizacijo.");
            }
            var found = documents.Values.Where(d => d.Kind == "p" && d.Submitted
                && (string.IsNullOrEmpty(value("idPacienta")) || d.PatientId == value("idPacienta"))
                && (string.IsNullOrEmpty(value("emso")) || d.Emso == value("emso"))
                && (string.IsNullOrEmpty(value("bpiOseba")) || d.AuthorBPI == value("bpiOseba"))
                && (string.IsNullOrEmpty(value("bpiOrganizacija")) || d.OrganizationBPI == value("bpiOrganizacija"))
                && (from == null || d.Date.Date >= from.Value.Date) && (to == null || d.Date.Date <= to.Value.Date));
            return new XElement(Ns + "PrescriptionQuery", found.SelectMany(d => d.Items).Select(i =>
            {
                var consultations = conversations.Where(m => m.ItemId == i.Id).ToList();
                var messages = systemMessages.Where(m => m.ItemId == i.Id).ToList();
                return new XElement(Ns + "record",
                    new XElement(Ns + "idPaketa", i.Document.Id),
                    new XElement(Ns + "idPredpisa", i.Id),
                    new XElement(Ns + "datum", i.Document.Date),
                    new XElement(Ns + "idPacienta", i.Document.PatientId),
                    new XElement(Ns + "pacientIme", i.Document.PatientName),
                    new XElement(Ns + "bpiOseba", i.Document.AuthorBPI),
                    new XElement(Ns + "osebaIme", i.Document.AuthorName),
                    new XElement(Ns + "bpiOrganizacija", i.Document.OrganizationBPI),
                    new XElement(Ns + "organizacijaIme", i.Document.OrganizationName),
                    new XElement(Ns + "sifraZdravila", i.DrugCode),
                    new XElement(Ns + "nazivZdravila", i.DrugName),
                    new XElement(Ns + "status", i.Status),
                    !extended || consultations.Count == 0 ? null : new XElement(Ns + "konzultacija", consultations.Any(Answered) ? "O" : "N"),
                    !extended || messages.Count == 0 ? null : new XElement(Ns + "sistemskoSporocilo", messages.All(m => m.Read) ? "R" : "U"));
            })).ToString(SaveOptions.DisableFormatting);
        }

        #endregion

        /// <summary>
        /// Verifies a detached XML signature over a document: one reference "uuid:" + the document's id, whose digest
        /// is taken over the document as sent (no XML processor resolves "uuid:"), one the stylesheet (trans URL with
        /// the tip of this kind of document, at a version the register keeps), and the signature over SignedInfo with
        /// the certificate in KeyInfo.
        /// </summary>
        private static void VerifySignature(string text, string documentId, byte[] signature, string tip)
        {
            if (signature == null)
            {
                throw new EerException("SIG_01", "Dokument ni podpisan.");
            }
            var xml = new XmlDocument { PreserveWhitespace = true };
            var signedXml = new SignedXml(xml);
            X509Certificate2 certificate;
            try
            {
                xml.LoadXml(Encoding.UTF8.GetString(signature));
                signedXml.LoadXml(xml.DocumentElement);
                certificate = signedXml.KeyInfo.OfType<KeyInfoX509Data>().SelectMany(d => d.Certificates.Cast<X509Certificate2>()).First();
            }
            catch (Exception e) when (e is XmlException || e is CryptographicException || e is InvalidOperationException)
            {
                throw new EerException("SIG_02", "Podpis ni podpis XML s potrdilom podpisnika.");
            }

            var references = signedXml.SignedInfo.References.Cast<Reference>().ToList();
            var covered = new HashSet<string>();
            foreach (var reference in references)
            {
                byte[] content = null;
                if (reference.Uri == "uuid:" + documentId)
                {
                    content = Encoding.UTF8.GetBytes(text);
                    covered.Add("document");
                }
                else if (Uri.IsWellFormedUriString(reference.Uri, UriKind.Absolute) && new Uri(reference.Uri).AbsolutePath.EndsWith("/trans"))
                {
                    var query = new Uri(reference.Uri).Query.TrimStart('?').Split('&').Select(p => p.Split(new[] { '=' }, 2))
                        .ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : string.Empty);
                    string version;
                    content = query.ContainsKey("tip") && query["tip"] == tip && query.TryGetValue("version", out version) ? Stylesheet(tip, version) : null;
                    covered.Add("stylesheet");
                }
                var digest = (HashAlgorithm)CryptoConfig.CreateFromName(reference.DigestMethod);
                if (content == null || reference.TransformChain.Count > 0 || digest == null || !digest.ComputeHash(content).SequenceEqual(reference.DigestValue))
                {
                    throw new EerException("SIG_03", "Podpis se ne nanaša na ta dokument in njegov prikaz (" + reference.Uri + ").");
                }
            }
            if (references.Count != 2 || covered.Count != 2)
            {
                throw new EerException("SIG_03", "Podpis mora zajeti dokument in njegov prikaz.");
            }

            var description = CryptoConfig.CreateFromName(signedXml.SignedInfo.SignatureMethod) as SignatureDescription;
            var signedInfo = new XmlDocument { PreserveWhitespace = true };
            signedInfo.LoadXml(xml.GetElementsByTagName("SignedInfo", SignedXml.XmlDsigNamespaceUrl)[0].OuterXml);
            var canonicalization = signedXml.SignedInfo.CanonicalizationMethodObject;
            canonicalization.LoadInput(signedInfo);
            var hash = description?.CreateDigest();
            hash?.ComputeHash((Stream)canonicalization.GetOutput(typeof(Stream)));
            if (hash == null || !description.CreateDeformatter(certificate.PublicKey.Key).VerifySignature(hash, signedXml.SignatureValue))
            {
                throw new EerException("SIG_04", "Podpis dokumenta ni veljaven.");
            }
        }
    }
}
