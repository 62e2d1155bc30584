/*
 * Reads a prescription package or a medicine dispensing from an HL7 CDA document written by
 * XmlCreator. The constructor checks the root element and keeps only the first data organizer in
 * the body. Each getter rebuilds its model object from that organizer with Cda.Preberi, and
 * returns null when the root code names the other document type. Optional registry metadata adds
 * per-medicine state to a package. The list methods also return identifier values stored as
 * observations directly on the data organizer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.QueryService;

namespace TALRITIX.eHealth.IK.Documents.Readers.eRecepti
{
    /// <summary>
    /// Prebere paket receptov ali izdajo zdravil iz dokumenta HL7 CDA, kot ga zapiše XmlCreator.
    /// </summary>
    public class XmlReaderBase
    {
        private readonly XElement podatki;
        private readonly PrescriptionMetadata metadata;

        internal XmlReaderBase(string cda)
        {
            // XDocument.Parse throws on text that is not XML, and a well-formed document with
            // another root is rejected below.
            XElement dokument = XDocument.Parse(cda).Root;
            if (dokument == null || dokument.Name != Cda.Hl7 + "ClinicalDocument")
                throw new SplosnaIzjema("Dokument ni dokument HL7 CDA.");

            // Only the first organizer on this path is kept, which is the data organizer
            // XmlCreator puts in the first body section; it is null when there is none.
            podatki = dokument.Elements(Cda.Hl7 + "component").Elements(Cda.Hl7 + "structuredBody").Elements(Cda.Hl7 + "component")
                .Elements(Cda.Hl7 + "section").Elements(Cda.Hl7 + "entry").Elements(Cda.Hl7 + "organizer").FirstOrDefault();
        }

        /// <summary>
        /// Dokument, kot ga vrne register, s stanjem predpisanih zdravil (DelovniPodatki).
        /// </summary>
        internal XmlReaderBase(string cda, PrescriptionMetadata metadata)
            : this(cda)
        {
            this.metadata = metadata;
        }

        /// <summary>
        /// Paket receptov ali null, če dokument ni paket receptov.
        /// </summary>
        public PaketReceptov GetPaketReceptov()
        {
            var paket = Preberi<PaketReceptov>("PaketReceptov");
            // DelovniPodatki is never written to the document, so it is filled only from metadata,
            // matched by itemId to the medicine's Id; medicines with no matching item keep what
            // reading gave them.
            foreach (var zdravilo in paket?.PredpisanaZdravila ?? new PredpisanoZdravilo[0])
            {
                var stanje = metadata?.item?.FirstOrDefault(i => i.itemId == zdravilo.Id);
                S07StatusRecepta status;
                if (stanje != null)
                {
                    // A status text that does not parse as S07StatusRecepta becomes
                    // S07StatusRecepta.Null.
                    zdravilo.DelovniPodatki = new DelovniPodatki
                    {
                        Status = System.Enum.TryParse(stanje.status, out status) ? status : S07StatusRecepta.Null,
                        DatumVeljavnosti = stanje.validUntil,
                        SteviloPreostalihPonovitev = stanje.remainingRepeats,
                        RazlogRazveljavitve = stanje.revocationReason
                    };
                }
            }
            return paket;
        }

        /// <summary>
        /// Izdaja zdravil ali null, če dokument ni izdaja zdravil.
        /// </summary>
        public IzdajaZdravila GetIzdajaZdravila()
        {
            return Preberi<IzdajaZdravila>("IzdajaZdravila");
        }

        /// <summary>
        /// Predpisana zdravila paketa; izhodni podatki so šifre, ki jih register doda dokumentu
        /// (null, če jih ni).
        /// </summary>
        public IEnumerable<PredpisanoZdravilo> GetPrescribedMedicineList(out string syncCode, out string barCode, out string barCodeOld, out string epSifra, out string epSifraOld, out string izdajaZdraviloID)
        {
            // The out values are read even when the document is not a package, and the list is
            // then empty.
            Sifre(out syncCode, out barCode, out barCodeOld, out epSifra, out epSifraOld, out izdajaZdraviloID);
            return GetPaketReceptov()?.PredpisanaZdravila ?? new PredpisanoZdravilo[0];
        }

        /// <summary>
        /// Izdana zdravila izdaje; izhodni podatki kot pri GetPrescribedMedicineList.
        /// </summary>
        public IEnumerable<IzdanoZdravilo> GetDispensedMedicineList(out string syncCode, out string barCode, out string barCodeOld, out string epSifra, out string epSifraOld, out string izdajaZdraviloID)
        {
            Sifre(out syncCode, out barCode, out barCodeOld, out epSifra, out epSifraOld, out izdajaZdraviloID);
            return GetIzdajaZdravila()?.IzdanaZdravila ?? new IzdanoZdravilo[0];
        }

        private T Preberi<T>(string code) where T : new()
        {
            // A request for the other document type, or a document without a data organizer, gives
            // null instead of an exception.
            if (podatki == null || Cda.GetCode(podatki) != code)
                return default(T);

            // Izdano zdravilo dobi v konstruktorju oznako, ali gre le za pripravo zdravila.
            return (T)Cda.Preberi(podatki, new T(), (tip, organizer) =>
            {
                // Every other nested type needs a public parameterless constructor.
                if (tip != typeof(IzdanoZdravilo))
                    return Activator.CreateInstance(tip);
                // Only the direct PripravaZdravila observation of this organizer is consulted, and
                // the flag is false when it is absent.
                XElement priprava = Cda.Vrednost(organizer, Cda.PripravaZdravila);
                return new IzdanoZdravilo(priprava != null && (bool)Cda.Pretvori(priprava, typeof(bool)));
            });
        }

        private void Sifre(out string syncCode, out string barCode, out string barCodeOld, out string epSifra, out string epSifraOld, out string izdajaZdraviloID)
        {
            // Only direct observations of the data organizer are searched, and the result is the
            // value element's text, which holds the string for ST values; every result is null
            // without a data organizer.
            Func<string, string> sifra = code => podatki == null ? null : Cda.Vrednost(podatki, code)?.Value;
            syncCode = sifra("SyncCode");
            barCode = sifra("BarCode");
            barCodeOld = sifra("BarCodeOld");
            epSifra = sifra("EpSifra");
            epSifraOld = sifra("EpSifraOld");
            izdajaZdraviloID = sifra("IzdajaZdravilaId");
        }
    }
}
