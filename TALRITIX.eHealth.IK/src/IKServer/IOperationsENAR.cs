/*
 * Declares a WCF service contract whose members cover referral documents (create, update, sign,
 * cancel, attachments and lookups), appointment slots (search, recall, reserve, move and cancel),
 * and queries such as IsAuthorized, GetTokenExpirationDate and GetClientCertificatePublicKey.
 * Replies come back as Odgovor or as a response type named after the call. Referral documents
 * travel both as typed request objects and as raw XML strings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.EPredpisi;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.EIzdaja;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.IKServer
{
    /// <summary>
    /// Only members that carry OperationContract are exposed by WCF through this contract. Members
    /// without it, such as VrniProsteBlokTermine or HasInstitutionAuthorization, can be called only
    /// on an implementing object, not through the service.
    /// </summary>
    [ServiceContract]
    public interface IOperationsENAR
    {
        [OperationContract]
        void Configure(string configuration);

        /// <summary>
        /// Takes a base64-encoded public key string together with an S35VirCertifikata value and an
        /// Institucija, and reports the outcome in the returned Odgovor.
        /// </summary>
        [OperationContract]
        Odgovor Login(string b64EncodedCertPublicKey, S35VirCertifikata virCertifikata, Institucija institucija);

        [OperationContract]
        Odgovor Logout();

        [OperationContract]
        PodpisOdgovor PodpisNapotnice(string napotnica, IHIdentifikacija ihIdentifikacija);

        VrniProsteBlokTermineOdgovor VrniProsteBlokTermine(S34Regija regija, string sifraStoritve, S22StopnjaNujnosti stopnjaNujnosti);

        /// <summary>
        /// zaNavedenimCasom is a nullable bool, so null is a third value distinct from false. The
        /// time cas is passed as a plain string, separate from the DateTime zacetniDatum.
        /// </summary>
        PriklicTerminaOdgovor PriklicTermina(string sifraInstitucije, string sifraStoritve, string idNapotnice, S22StopnjaNujnosti nujnost, DateTime zacetniDatum, Pacient pacient, string diagnoza, string cas, bool? zaNavedenimCasom);

        /// <summary>
        /// Takes a ProstiTermin, whereas RazveljaviTermin, PrestaviTermin and the visit calls below
        /// take a RezerviranTermin.
        /// </summary>
        RezervirajTerminOdgovor RezervirajTermin(ProstiTermin prostiTermin, Pacient pacient, string idNapotnice, string diagnoza, bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, DateTime datumRezervacije, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini);

        Odgovor RazveljaviTermin(RezerviranTermin rezerviranTermin, S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis);

        Odgovor UstvariObiskNaNapotnici(RezerviranTermin rezerviranTermin, string idNapotnice, string diagnoza, bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, bool zeliDolocenegaZdravnika, bool seznanjenOstaliTermini, bool? terminPoPotekuZakonskihRokov);

        /// <summary>
        /// Moves the slot using a new DateTime and a string type. PrestaviTerminV2 instead takes a
        /// whole replacement RezerviranTermin plus S38 and S39 values.
        /// </summary>
        Odgovor PrestaviTermin(RezerviranTermin rezerviranTermin, DateTime novDatum, string tipTermina);

        Odgovor PrestaviTerminV2(RezerviranTermin rezerviranTermin, RezerviranTermin novRezerviranTermin, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno);

        Odgovor RazveljaviObiskNaNapotnici(RezerviranTermin rezerviranTermin, string idNapotnice, string razveljavitelj, S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis);

        /// <summary>
        /// DateTime cannot be null, so datumNaslKontrolnegaPregleda comes with the separate bool
        /// datumNaslKontrolnegaPregledaDolocen. brezNaslKontrolnegaPregleda is a third, independent
        /// flag.
        /// </summary>
        Odgovor NapotnicaPorabljena(string idNapotnice, string zdravnikIzvajalecId, DateTime datumIzvedbe, string sifraStoritve, DateTime datumNaslKontrolnegaPregleda, bool datumNaslKontrolnegaPregledaDolocen, bool brezNaslKontrolnegaPregleda, bool zacetekZdravljenja);

        Odgovor RazveljaviPoraboNapotnice(string idNapotnice, string razveljavitelj);

        Odgovor SprejemPacientaNaNapotnico(string idNapotnice, Izvajalec izvajalec, DateTime datumSprejema);

        Odgovor RazveljaviSprejemPacientaNaNapotnico(string idNapotnice, string razveljavitelj);

        /// <summary>
        /// Attachment content travels as a raw byte array. The correcting call below also takes an
        /// IHIdentifikacija and a reason string.
        /// </summary>
        OddajaPrilogeOdgovor OddajPrilogoNapotnice(string idNapotnice, byte[] priloga, DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov);

        OddajaPrilogeOdgovor PopraviPrilogoNapotnice(string idNapotnice, byte[] priloga, DateTime datumNastanka, string metadataClassCode, string metadataTypeCode, string naslov, IHIdentifikacija ihIdentifikacija, string razlogZaSpremembo);

        Odgovor BrisiPrilogoNapotnice(string idNapotnice, IHIdentifikacija ihIdentifikacija, string razlogZaBrisanje);

        VrniPrilogoOdgovor VrniPrilogoNapotnice(IHIdentifikacija ihIdentifikacija, string idNapotnice);

        VrniVsePrilogeOdgovor VrniVsePrilogeNapotnice(string idNapotnice);

        VizualizacijaOdgovor VizualizacijaNapotnice(string napotnica, OperacijeNapotnica tipVizualizacije);

        PreveriSmerniceZaStoritevOdgovor PreveriSmerniceZaStoritev(string sifraStoritve);

        VrniNapotnicoOdgovor VrniNapotnico(string napotnicaId, bool vrniPodpis);

        /// <summary>
        /// Both DateTime bounds are non-nullable, so datumOdIzbran and datumDoIzbran travel beside
        /// them. statusi is an array of S26StatusNapotnice values.
        /// </summary>
        VrniSeznamNapotnicOdgovor VrniSeznamNapotnic(string pacientZZZSId, string zdravnikId, DateTime datumOd, bool datumOdIzbran, DateTime datumDo, bool datumDoIzbran, S26StatusNapotnice[] statusi);

        VrniRezerviranTerminOdgovor VrniRezerviranTermin(string idTermina);

        VrniRezerviraneTerminePacientaOdgovor VrniRezerviraneTerminePacienta(string pacientZZZSId, string sifraStoritve, bool vrniSprejeteTermine);

        /// <summary>
        /// Exposed over WCF and works purely on strings: the request goes in as a string and the
        /// result comes back as one.
        /// </summary>
        [OperationContract]
        string queryDocumentById(string queryRequest);

        [OperationContract]
        void SetReturnSignature(bool vrniPodpis);

        /// <summary>
        /// The WithSign variants take extra documentXML and referralXML strings and return V2
        /// response types. updateReferralOperation takes documentXML alone, and
        /// createReferralOperation takes both strings.
        /// </summary>
        OddajaDokumentaOdgovor cancelReferralOperation(CancelReferralRequest cancelReferralRequest);

        RazveljaviDokumentV2Odgovor cancelReferralWithSignOperation(CancelReferralRequest cancelReferralRequest, string documentXML, string referralXML);

        PopraviDokumentOdgovor updateReferralOperation(UpdateReferralRequest updateReferralRequest, string documentXML);

        PopraviDokumentV2Odgovor updateReferralWithSignOperation(UpdateReferralRequest updateReferralRequest, string documentXML, string referralXML);

        UstvariDokumentOdgovor createReferralOperation(CreateReferralRequest createReferralRequest, string documentXML, string referralXML);

        /// <summary>
        /// The signature is passed in as the string podpis, alongside the SignDocumentRequest.
        /// </summary>
        PodpisiDokumentOdgovor signReferralOperation(SignDocumentRequest signReferralRequest, string podpis);

        VrniNapotnicoPdfOdgovor VrniNapotnicoPdf(string napotnicaId, string pacientZZZSId);

        Odgovor PopraviVeljavnostNapotnice(string napotnicaId, string pacientZZZSId, int veljavnost);

        Odgovor OddajCezmejniTermin(CezmejniTermin cezmejniTermin);


        [OperationContract]
        Institucija VrniInstitucijo();

        [OperationContract]
        string VrniIdBPI();

        [OperationContract]
        string VrniId();

        [OperationContract]
        string VrniNaziv();

        [OperationContract]
        bool IsFarmacevt();

        [OperationContract]
        bool IsSestraAdministrator();

        [OperationContract]
        List<string> VrniVloge();

        [OperationContract]
        string GetClientCertificatePublicKey();
        [OperationContract]
        DateTime GetTokenExpirationDate();
        /// <summary>
        /// Unlike IsAuthorized just below, this check carries no OperationContract. It takes an
        /// institution id string rather than a permission name.
        /// </summary>
        bool HasInstitutionAuthorization(string idBPI);

        [OperationContract]
        bool IsAuthorized(string permission);
        [OperationContract]
        string ping();

        [OperationContract]
        Odgovor pingIKServer();
    }
}
