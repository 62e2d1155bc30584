using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using TALRITIX.eHealth.IK.Documents;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using Xunit;

namespace IK.Tests
{
    public class ReceptiDokumentiTests
    {
        /// <summary>
        /// Every writable property gets a value that is not its default, so a field the document
        /// loses shows up in the comparison. DelovniPodatki are the register's, not the document's.
        /// </summary>
        internal static T Napolni<T>(T objekt, int globina = 0)
        {
            foreach (var p in objekt.GetType().GetProperties().Where(p => p.CanWrite && p.PropertyType != typeof(DelovniPodatki)))
            {
                p.SetValue(objekt, Vrednost(p.PropertyType, p.Name, globina));
            }
            return objekt;
        }

        private static object Vrednost(Type tip, string ime, int globina)
        {
            if (tip == typeof(string)) return ime + " <&> č";
            if (tip == typeof(bool)) return true;
            if (tip == typeof(int)) return ime.Length;
            if (tip == typeof(decimal)) return ime.Length + 0.25m;
            if (tip == typeof(DateTime)) return new DateTime(2024, 2, 29, 13, 14, ime.Length % 60);
            if (tip.IsEnum) return Enum.GetValues(tip).Cast<object>().Last();
            if (tip.IsArray)
            {
                var tabela = Array.CreateInstance(tip.GetElementType(), 2);
                for (int i = 0; i < 2; i++) tabela.SetValue(Vrednost(tip.GetElementType(), ime + i, globina), i);
                return tabela;
            }
            return globina > 3 ? null : Napolni(Activator.CreateInstance(tip), globina + 1);
        }

        private static XmlNode Najdi(string cda, string xpath)
        {
            var doc = new XmlDocument();
            doc.LoadXml(cda);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("hl7", "urn:hl7-org:v3");
            return doc.SelectSingleNode(xpath, ns);
        }

        [Fact]
        public void PackageAndDispensingAreWrittenAsCdaAndReadBackWhole()
        {
            var paket = Napolni(new PaketReceptov());
            var izdaja = Napolni(new IzdajaZdravila());
            izdaja.IzdanaZdravila = new[] { Napolni(new IzdanoZdravilo(true)), Napolni(new IzdanoZdravilo()) };
            izdaja.IzdanaZdravila[0].IzdajaBrezElektronskegaPredpisa = false;
            izdaja.IzdanaZdravila[0].IdPredpisaZdravila = paket.PredpisanaZdravila[1].Id = "predpis-2";
            var zahtevaniPaketi = 0;
            Func<string, PaketReceptov> vrniPaket = id => { zahtevaniPaketi++; Assert.Equal(izdaja.IzdanaZdravila[0].IdPaketaReceptov, id); return paket; };

            foreach (var stornacija in new[] { false, true })
            {
                string razlog = stornacija ? "Napačen odmerek" : null;
                string paketCda = DocumentFactoryRecepti.CreateCreator().GetXml(paket, stornacija, razlog);
                string izdajaCda = DocumentFactoryRecepti.CreateCreator().GetXml(izdaja, vrniPaket, stornacija, razlog);

                Assert.Equal(paket.Id, Najdi(paketCda, "hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.19']/@extension").Value);
                Assert.Equal(izdaja.Id, Najdi(izdajaCda, "hl7:ClinicalDocument/hl7:id[@root='1.3.6.1.4.1.19376.1.5.3.4.705.0001.22']/@extension").Value);
                foreach (var cda in new[] { paketCda, izdajaCda })
                {
                    Assert.Equal(razlog, Najdi(cda, "//hl7:section[hl7:code/@code='RazlogStornacije']/hl7:text")?.InnerText);
                }
                // The prescribing doctor of the dispensed e-prescription comes from its package.
                Assert.Equal(paket.Zdravnik.IdBPI, Najdi(izdajaCda, "//hl7:organizer[hl7:code/@code='Predpis']/hl7:component/hl7:organizer[hl7:code/@code='Zdravnik']//hl7:observation[hl7:code/@code='IdBPI']/hl7:value").InnerText);

                var prebraniPaket = DocumentFactoryRecepti.CreateReader(paketCda).GetPaketReceptov();
                var prebranaIzdaja = DocumentFactoryRecepti.CreateReader(izdajaCda).GetIzdajaZdravila();
                Assert.Equal(SerializationHelper.Serialize(paket), SerializationHelper.Serialize(prebraniPaket));
                Assert.Equal(SerializationHelper.Serialize(izdaja), SerializationHelper.Serialize(prebranaIzdaja));
                Assert.Equal(new[] { true, false }, prebranaIzdaja.IzdanaZdravila.Select(z => z.GetPripravaZdravila()));

                string s1, s2, s3, s4, s5, s6;
                Assert.Equal(paket.PredpisanaZdravila.Length, DocumentFactoryRecepti.CreateReader(paketCda).GetPrescribedMedicineList(out s1, out s2, out s3, out s4, out s5, out s6).Count());
                Assert.Equal(izdaja.IzdanaZdravila.Length, DocumentFactoryRecepti.CreateReader(izdajaCda).GetDispensedMedicineList(out s1, out s2, out s3, out s4, out s5, out s6).Count());
                Assert.Null(DocumentFactoryRecepti.CreateReader(izdajaCda).GetPaketReceptov());
            }
            Assert.Equal(2, zahtevaniPaketi);
        }
    }
}
