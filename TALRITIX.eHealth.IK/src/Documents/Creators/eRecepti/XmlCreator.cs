/*
 * Writes a prescription package or a medicine dispensing as an HL7 CDA document. Each public
 * GetXml turns its model object into a data organizer with Cda.Organizer, whose root code names
 * the document type. Both then share the private GetXml, which builds the header and wraps the
 * organizer in the first body section. For a dispensing, a callback passed to Cda.Organizer adds a
 * preparation flag to each dispensed medicine and, when the medicine's package can be fetched, the
 * prescription data, using a per-call cache of fetched packages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TALRITIX.eHealth.IK.Model.Dokumenti;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Documents.Creators.eRecepti
{
    /// <summary>
    /// Zapiše paket receptov ali izdajo zdravil kot dokument HL7 v3 CDA (ClinicalDocument).
    /// Glava nosi identifikator dokumenta, pacienta, avtorja in organizacijo; telo vse podatke dokumenta.
    /// </summary>
    public class XmlCreator
    {
        public string GetXml(PaketReceptov paketReceptov, bool stornacija, string razlogStornacije)
        {
            // The root code PaketReceptov is what XmlReaderBase checks before reading a package
            // back.
            return GetXml(paketReceptov, Cda.OidPaketReceptov, "Paket receptov", paketReceptov.Pacient, paketReceptov.Zdravnik, paketReceptov.Institucija,
                Cda.Organizer("PaketReceptov", paketReceptov), stornacija, razlogStornacije);
        }

        /// <summary>
        /// vrniPaketReceptov da paket, na katerega se sklicuje izdano zdravilo; iz njega se k
        /// zdravilu zapišejo podatki predpisa (tip predpisa, zdravnik, organizacija, predpisano zdravilo).
        /// </summary>
        public string GetXml(IzdajaZdravila izdajaZdravila, Func<string, PaketReceptov> vrniPaketReceptov, bool stornacija, string razlogStornacije)
        {
            // Packages are cached by id for one call, so several medicines from the same package
            // cause a single lookup; a null result is cached too and is not fetched again.
            var paketi = new Dictionary<string, PaketReceptov>();
            Action<object, XElement> dodatno = (objekt, organizer) =>
            {
                // The callback runs for every object that becomes an organizer, so any object
                // other than a dispensed medicine is left alone.
                var izdano = objekt as IzdanoZdravilo;
                if (izdano == null)
                    return;

                // The reader needs this flag before it fills the object, because IzdanoZdravilo
                // takes it in its constructor.
                organizer.Add(new XElement(Cda.Hl7 + "component", Cda.Observation(Cda.PripravaZdravila, izdano.GetPripravaZdravila())));

                // Prescription data is looked up only for a medicine dispensed on an electronic
                // prescription that has a package id, and only when a lookup function was given.
                if (!izdano.IzdajaBrezElektronskegaPredpisa && !string.IsNullOrEmpty(izdano.IdPaketaReceptov) && vrniPaketReceptov != null)
                {
                    PaketReceptov paket;
                    if (!paketi.TryGetValue(izdano.IdPaketaReceptov, out paket))
                        paketi[izdano.IdPaketaReceptov] = paket = vrniPaketReceptov(izdano.IdPaketaReceptov);

                    // The prescribed medicine is matched by IdPredpisaZdravila; null entries are
                    // skipped, and no match leaves predpis null.
                    PredpisanoZdravilo predpis = paket?.PredpisanaZdravila?.FirstOrDefault(p => p != null && p.Id == izdano.IdPredpisaZdravila);
                    // When the package is found but no prescription matches, the Predpis organizer
                    // still carries the package's doctor and institution, with TipPredpisa Null
                    // and no medicine.
                    if (paket != null)
                    {
                        organizer.Add(new XElement(Cda.Hl7 + "component", Cda.Organizer("Predpis", new PodatkiPredpisa
                        {
                            TipPredpisa = predpis?.TipPredpisa ?? S15TipPredpisa.Null,
                            Zdravnik = paket.Zdravnik,
                            Institucija = paket.Institucija,
                            Zdravilo = predpis?.Zdravilo
                        })));
                    }
                }
            };

            return GetXml(izdajaZdravila, Cda.OidIzdajaZdravila, "Izdaja zdravil", izdajaZdravila.Pacient, izdajaZdravila.Farmacevt, izdajaZdravila.Institucija,
                Cda.Organizer("IzdajaZdravila", izdajaZdravila, dodatno), stornacija, razlogStornacije);
        }

        private static string GetXml(EHealthDocumentBase dokument, string oid, string naslov, Pacient pacient, ZdravstveniDelavec avtor, Institucija institucija,
            XElement podatki, bool stornacija, string razlogStornacije)
        {
            XNamespace h = Cda.Hl7;

            // The data organizer goes into the first body component, which is where XmlReaderBase
            // looks for it.
            var telo = new XElement(h + "structuredBody",
                new XElement(h + "component", new XElement(h + "section", Cda.Code(dokument.TipDokumenta.ToString()), new XElement(h + "title", naslov),
                    new XElement(h + "entry", podatki))));
            // The cancellation reason is a second section with plain text and no entry, so it does
            // not disturb the reader's search for the data organizer; a null reason becomes empty
            // text.
            if (stornacija)
            {
                telo.Add(new XElement(h + "component", new XElement(h + "section", Cda.Code(Cda.RazlogStornacije),
                    new XElement(h + "title", "Razlog razveljavitve"), new XElement(h + "text", razlogStornacije ?? string.Empty))));
            }

            // The xsi prefix is declared on the root so that the xsi:type attributes of
            // observations use it.
            var cda = new XElement(h + "ClinicalDocument",
                new XAttribute(XNamespace.Xmlns + "xsi", Cda.Xsi), new XAttribute("classCode", ActClinicalDocument.DOCCLIN), new XAttribute("moodCode", "EVN"),
                new XElement(h + "typeId", new XAttribute("root", "2.16.840.1.113883.1.3"), new XAttribute("extension", "POCD_HD000040")),
                Id(oid, dokument.Id),
                Cda.Code(dokument.TipDokumenta.ToString()),
                new XElement(h + "title", naslov),
                new XElement(h + "effectiveTime", new XAttribute("value", Cda.Datum(dokument.DatumDokumenta))),
                new XElement(h + "confidentialityCode", new XAttribute("code", "N"), new XAttribute("codeSystem", "2.16.840.1.113883.5.25")),
                new XElement(h + "recordTarget", new XElement(h + "patientRole", Id(Cda.OidZZZS, pacient?.ZZZSId),
                    new XElement(h + "patient", Ime(null, pacient?.Ime, pacient?.Priimek, null)))),
                new XElement(h + "author", new XElement(h + "time", new XAttribute("value", Cda.Datum(dokument.DatumDokumenta))),
                    new XElement(h + "assignedAuthor", Id(Cda.OidBPI, avtor?.IdBPI),
                        new XElement(h + "assignedPerson", Ime(avtor?.Predpona, avtor?.Ime, avtor?.Priimek, avtor?.Pripona)),
                        Organizacija(h + "representedOrganization", institucija))),
                new XElement(h + "custodian", new XElement(h + "assignedCustodian", Organizacija(h + "representedCustodianOrganization", institucija))),
                new XElement(h + "component", telo));

            // The declaration is prepended by hand because XElement.ToString does not write one.
            return new XDeclaration("1.0", "UTF-8", null) + "\n" + cda;
        }

        private static XElement Id(string root, string extension)
        {
            // A null extension is left out because XElement skips null content, while an empty
            // string would still be written.
            return new XElement(Cda.Hl7 + "id", new XAttribute("root", root), extension == null ? null : new XAttribute("extension", extension));
        }

        private static XElement Ime(string predpona, string ime, string priimek, string pripona)
        {
            XNamespace h = Cda.Hl7;
            // Empty parts are omitted, but the name element itself is always present, possibly
            // empty.
            return new XElement(h + "name",
                string.IsNullOrEmpty(predpona) ? null : new XElement(h + "prefix", predpona),
                string.IsNullOrEmpty(ime) ? null : new XElement(h + "given", ime),
                string.IsNullOrEmpty(priimek) ? null : new XElement(h + "family", priimek),
                string.IsNullOrEmpty(pripona) ? null : new XElement(h + "suffix", pripona));
        }

        private static XElement Organizacija(XName ime, Institucija institucija)
        {
            // The author organisation and the custodian are built from the same institution; a
            // null institution yields an id without extension and an empty name.
            return new XElement(ime, Id(Cda.OidBPI, institucija?.IdBPI), new XElement(Cda.Hl7 + "name", institucija?.Naziv));
        }
    }
}
