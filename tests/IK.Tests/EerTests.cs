using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using TALRITIX.eHealth.IK;
using TALRITIX.eHealth.IK.conversationService;
using TALRITIX.eHealth.IK.Documents;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.External;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.Services;
using TALRITIX.eHealth.IK.Transform;
using Xunit;
using VS = TALRITIX.eHealth.IK.VarnostnaShema;

namespace IK.Tests
{
    /// <summary>
    /// The prescription register (EER) through the adapters, as the IKServer operations call them, against the stand-in.
    /// </summary>
    [Collection("StandIn")]
    public sealed class EerTests : IDisposable
    {
        private readonly PrescribeServiceAdapter predpis = new PrescribeServiceAdapter();
        private readonly DispenseServiceAdapter izdaja = new DispenseServiceAdapter();
        private readonly QueryServiceAdapter poizvedbe = new QueryServiceAdapter();
        private readonly ConversationServiceAdapter sporocila = new ConversationServiceAdapter();
        private readonly VS.VarnostnaShema varnostnaShema = new VS.VarnostnaShema(Application.ERecepti);
        private readonly string pacient = Guid.NewGuid().ToString("N").Substring(0, 9);

        public EerTests(StandInFixture standIn)
        {
            standIn.Configure();
            // As Operations.Login: the sign-in hands the SAML token to the register's header, then each adapter gets
            // the user's certificate and the session's cookies.
            Assert.True(varnostnaShema.Authenticate(Convert.ToBase64String(StandInFixture.UserCertificate().RawData), null,
                S35VirCertifikata.WindowsStore, new Institucija { IdBPI = "10001" }, Application.ERecepti));
            foreach (var adapter in new ISecurityHeader<SecurityToken>[] { predpis, izdaja, poizvedbe, sporocila })
            {
                adapter.InitConnection(varnostnaShema.GetClientCertificate(), varnostnaShema.GetCookieContainer());
            }
        }

        public void Dispose()
        {
            predpis.Dispose();
            izdaja.Dispose();
            poizvedbe.Dispose();
            sporocila.Dispose();
        }

        private PaketReceptov Paket(string nacionalnaSifra = "058645") => new PaketReceptov
        {
            DatumDokumenta = DateTime.Now,
            Pacient = new Pacient { ZZZSId = pacient, EMSO = "0101990500006", Ime = "Janez", Priimek = "Novak" },
            Zdravnik = new Zdravnik { IdBPI = "21001", Ime = "IK", Priimek = "Testni Zdravnik" },
            Institucija = new Institucija { IdBPI = "10001", Naziv = "Zdravstveni dom" },
            PredpisanaZdravila = new[]
            {
                new PredpisanoZdravilo { LokalniId = "L1", SteviloPredpisanihPonovitev = 1, Zdravilo = new Zdravilo { NacionalnaSifra = nacionalnaSifra, PoimenovanjeZdravila = "Aspirin 100 mg" } },
                new PredpisanoZdravilo { LokalniId = "L2", Zdravilo = new Zdravilo { NacionalnaSifra = "012345", PoimenovanjeZdravila = "Lekadol 500 mg" } }
            }
        };

        /// <summary>Detached signature as Operations.Podpis* makes it: the document by "uuid:" id and the stylesheet by URL.</summary>
        private static byte[] Podpis(string dokument, string tip)
        {
            var id = XElement.Parse(dokument).Elements().First(e => e.Name.LocalName == "id" && ((string)e.Attribute("root")).StartsWith("1.3.6.1.4.1.19376.1.5.3.4.705.0001.")).Attribute("extension").Value;
            var certifikat = StandInFixture.UserCertificate();
            WebRequest.RegisterPrefix("uuid", new UuidRequestCreator());
            UuidRequestCreator.ClearAll();
            UuidRequestCreator.AddToStream("uuid:" + id, dokument.GetStream());
            var signedXml = new SignedXml { SigningKey = certifikat.PrivateKey };
            signedXml.AddReference(new Reference("uuid:" + id));
            signedXml.AddReference(new Reference(TransformConfiguration.TransformationUrl + "?tip=" + tip + "&version=" + TransformConfiguration.TransformationVersion));
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certifikat));
            signedXml.ComputeSignature();
            return Encoding.UTF8.GetBytes(signedXml.GetXml().OuterXml);
        }

        private static DocWithSignatureParamsType Podpisan(string dokument, string tip) =>
            new DocWithSignatureParamsType { cdaDocument = dokument, signature = Podpis(dokument, tip) };

        /// <summary>Prepares, signs and submits a package; returns it as the register prepared it.</summary>
        private PaketReceptov Oddaj(PaketReceptov paket)
        {
            var pripravljen = predpis.preparePrescriptionOperation(DocumentFactoryRecepti.CreateCreator().GetXml(paket, false, null));
            Assert.Null(pripravljen.warning);
            paket = DocumentFactoryRecepti.CreateReader(pripravljen.cdadocument).GetPaketReceptov();
            Assert.Equal(string.Empty, predpis.prescribeWithSignatureOperation(Podpisan(DocumentFactoryRecepti.CreateCreator().GetXml(paket, false, null), "p")));
            return paket;
        }

        private PredpisanoZdravilo[] Stanje(string paketId)
        {
            var info = poizvedbe.queryPrescriptionByGeneratedId(paketId);
            return DocumentFactoryRecepti.CreateReader(info.cda, info.PrescriptionMetadata).GetPaketReceptov().PredpisanaZdravila;
        }

        private string Izdaj(PaketReceptov paket, params PredpisanoZdravilo[] zdravila)
        {
            var izdajaZdravil = new IzdajaZdravila
            {
                DatumDokumenta = DateTime.Now,
                Pacient = paket.Pacient,
                Farmacevt = new Farmacevt { IdBPI = "31001", Ime = "Lekarnar" },
                Institucija = new Institucija { IdBPI = "20001", Naziv = "Lekarna" },
                IzdanaZdravila = zdravila.Select(z => new IzdanoZdravilo
                {
                    IdPaketaReceptov = paket.Id, IdPredpisaZdravila = z.Id, Zdravilo = z.Zdravilo, NacinIzdajeZdravila = S12NacinIzdajeZdravila.VCeloti
                }).ToArray()
            };
            var creator = DocumentFactoryRecepti.CreateCreator();
            var pripravljena = izdaja.prepareDispenseOperation(creator.GetXml(izdajaZdravil, id => paket, false, null));
            Assert.Null(pripravljena.warning);
            izdajaZdravil = DocumentFactoryRecepti.CreateReader(pripravljena.cdadocument).GetIzdajaZdravila();
            Assert.Equal(string.Empty, izdaja.dispenseWithSignatureOperation(Podpisan(creator.GetXml(izdajaZdravil, id => paket, false, null), "i")));
            return izdajaZdravil.Id;
        }

        [Fact]
        public void PackageIsPreparedSubmittedReadBackAndShown()
        {
            var paket = Oddaj(Paket());

            poizvedbe.SecurityTokenHeader.ReturnSignature = true;
            var info = poizvedbe.queryPrescriptionByGeneratedId(paket.Id);
            var podpis = Encoding.UTF8.GetString(Convert.FromBase64String(info.cdaSignature));
            Assert.Contains("uuid:" + paket.Id, podpis);
            var prebran = DocumentFactoryRecepti.CreateReader(info.cda, info.PrescriptionMetadata).GetPaketReceptov();
            Assert.Equal(paket.PredpisanaZdravila.Select(z => z.Id), prebran.PredpisanaZdravila.Select(z => z.Id));
            Assert.All(prebran.PredpisanaZdravila, z => Assert.Equal(S07StatusRecepta.Predpisan, z.DelovniPodatki.Status));
            Assert.Equal(info.cda, poizvedbe.queryPrescriptionByItemId(paket.PredpisanaZdravila[1].Id).cda);
            poizvedbe.SecurityTokenHeader.ReturnSignature = false;
            Assert.Null(poizvedbe.queryPrescriptionByGeneratedId(paket.Id).cdaSignature);

            // Shown as Recepti does it: the register's stylesheet at the version it names.
            var xslt = new XslCompiledTransform();
            xslt.Load(TransformConfiguration.TransformationUrl + "?tip=p&version=" + new WebClient().DownloadString(TransformConfiguration.TransformationVersionUrl + "?tip=p"));
            var html = new StringBuilder();
            using (var writer = XmlWriter.Create(html))
            {
                xslt.Transform(XmlReader.Create(new System.IO.StringReader(info.cda)), writer);
            }
            Assert.Contains("Aspirin 100 mg", html.ToString());
            Assert.Contains(pacient, html.ToString());
        }

        [Fact]
        public void DispensingsChangeStatusAndRemainingRepeats()
        {
            var paket = Oddaj(Paket());
            var prvo = paket.PredpisanaZdravila[0];

            Izdaj(paket, prvo);
            var stanje = Stanje(paket.Id);
            Assert.Equal(S07StatusRecepta.DelnoPorabljen, stanje[0].DelovniPodatki.Status);
            Assert.Equal(1, stanje[0].DelovniPodatki.SteviloPreostalihPonovitev);
            Assert.Equal(S07StatusRecepta.Predpisan, stanje[1].DelovniPodatki.Status);

            var ponovitev = Izdaj(paket, prvo);
            Assert.Equal(S07StatusRecepta.Porabljen, Stanje(paket.Id)[0].DelovniPodatki.Status);
            Assert.Equal(0, Stanje(paket.Id)[0].DelovniPodatki.SteviloPreostalihPonovitev);

            // A consumed prescription is not dispensed again: the register answers with a warning of type E.
            var preveč = Execution.ExecuteAndHandleErrors<Odgovor>(() => izdaja.prepareDispenseOperation(
                DocumentFactoryRecepti.CreateCreator().GetXml(new IzdajaZdravila { DatumDokumenta = DateTime.Now, Pacient = paket.Pacient,
                    Farmacevt = new Farmacevt { IdBPI = "31001" }, Institucija = new Institucija { IdBPI = "20001" },
                    IzdanaZdravila = new[] { new IzdanoZdravilo { IdPredpisaZdravila = prvo.Id, Zdravilo = prvo.Zdravilo } } }, null, false, null)), (r, o) => { });
            Assert.Equal(prvo.Id, Assert.Single(preveč.SeznamSporocil).Id);

            // Cancelling the repeat gives the dispensing back.
            var izdana = DocumentFactoryRecepti.CreateReader(poizvedbe.queryDispenseById(ponovitev).cda).GetIzdajaZdravila();
            izdana.Id = Guid.NewGuid().ToString();
            Assert.Equal(string.Empty, izdaja.cancelDispenseOperation(Podpisan(DocumentFactoryRecepti.CreateCreator().GetXml(izdana, id => paket, true, "napaka"), "pi")));
            Assert.Equal(S07StatusRecepta.DelnoPorabljen, Stanje(paket.Id)[0].DelovniPodatki.Status);
            Assert.Equal(1, Stanje(paket.Id)[0].DelovniPodatki.SteviloPreostalihPonovitev);
        }

        [Fact]
        public void CancelledPackageIsFoundByPatientAndCannotBeCancelledAgain()
        {
            var paket = Oddaj(Paket());
            paket.Id = Guid.NewGuid().ToString();
            var razveljavitev = DocumentFactoryRecepti.CreateCreator().GetXml(paket, true, "napačen odmerek");

            Assert.Equal(string.Empty, predpis.cancelPrescriptionOperation(Podpisan(razveljavitev, "pp")));
            var znova = Execution.ExecuteAndHandleErrors<Odgovor>(() => predpis.cancelPrescriptionOperation(Podpisan(razveljavitev, "pp")), (r, o) => { });
            Assert.Equal(S11StatusOperacije.Napaka, znova.Status);
            Assert.Equal("DocumentAlreadyRevoked", znova.SeznamSporocil[0].Sifra);

            var najdeni = Mappings.MapPrescriptionQueryResponse(SerializationHelper.Deserialize<PrescriptionQuery>(poizvedbe.customQuery(
                SerializationHelper.Serialize(Mappings.MapReceptIskalniFilter(new ReceptIskalniFilter { ZZZSIdPacienta = pacient })))));
            Assert.Equal(paket.PredpisanaZdravila.Select(z => z.Id), najdeni.Select(r => r.IdPredpisaZdravila));
            Assert.All(najdeni, r => Assert.Equal(S07StatusRecepta.Razveljavljen, r.Status));
            Assert.Equal("napačen odmerek", Stanje(najdeni[0].IdPaketaReceptov)[0].DelovniPodatki.RazlogRazveljavitve);
        }

        [Fact]
        public void ConsultationAndSystemMessagesAreFoundAgain()
        {
            var paket = Oddaj(Paket());
            var recept = paket.PredpisanaZdravila[0].Id;
            sporocila.newConversation(new ConversationRequestType
            {
                bpiOrganizacija = "10001", organizacijaIme = "Zdravstveni dom", bpiOseba = "21001", osebaIme = "IK Testni Zdravnik",
                datum = DateTime.Now, idPredpisa = recept, sporocilo = "Prosim za zamenjavo.", tipPosiljatelja = ConversationRequestTypeTipPosiljatelja.ZDRAVNIK
            });

            var najdena = Mappings.MapConversationQueryResponse(sporocila.searchConversations(new ConversationSearchType { idPredpisa = recept, idPacienta = pacient }));
            Assert.Equal("Prosim za zamenjavo.", Assert.Single(najdena).Sporocilo);
            Assert.Equal(TipKonzultacije.Neodgovorjeno, najdena[0].TipKonzultacije);

            // A rejection leaves the prescribing doctor a system message, unread until it is marked read.
            paket.Id = Guid.NewGuid().ToString();
            paket.PredpisanaZdravila = new[] { paket.PredpisanaZdravila[0] };
            Assert.Equal(string.Empty, predpis.rejectPrescriptionOperation(Podpisan(DocumentFactoryRecepti.CreateCreator().GetXml(paket, true, "ni na zalogi"), "rp")));
            var iskanje = new SystemMessagesSearchType { bpiOseba = "21001", idPredpisa = recept };
            Assert.Equal(TipSistemskegaSporocila.Neprebrano, Assert.Single(Mappings.MapSystemMessagesQueryResponse(sporocila.searchSystemMessages(iskanje))).TipSistemskegaSporocila);
            sporocila.markSystemMessagesAsRead(iskanje);
            Assert.Equal(TipSistemskegaSporocila.Prebrano, Mappings.MapSystemMessagesQueryResponse(sporocila.searchSystemMessages(iskanje))[0].TipSistemskegaSporocila);
        }

        [Fact]
        public void InvalidPackageAnswersItsWarningAndSignOutEndsAllButPing()
        {
            var odgovor = Execution.ExecuteAndHandleErrors<Odgovor>(() => predpis.preparePrescriptionOperation(
                DocumentFactoryRecepti.CreateCreator().GetXml(Paket(nacionalnaSifra: null), false, null)), (r, o) => { });

            Assert.Equal(S11StatusOperacije.Napaka, odgovor.Status);
            Assert.Equal("L1", Assert.Single(odgovor.SeznamSporocil).Id);

            varnostnaShema.Logout();
            var brezPrijave = Execution.ExecuteAndHandleErrors<Odgovor>(() => predpis.preparePrescriptionOperation(
                DocumentFactoryRecepti.CreateCreator().GetXml(Paket(), false, null)), (r, o) => { });
            Assert.Equal(S11StatusOperacije.Napaka, brezPrijave.Status);
            Assert.Equal("SEC_01", brezPrijave.SeznamSporocil[0].Sifra);
            Assert.NotNull(poizvedbe.ping());
        }
    }
}
