/*
 * Declares the WCF service contract for the e-prescription operations, with every member marked
 * OperationContract. The members fall into groups: session and identity (login, logout,
 * configuration, institution, roles, token expiry, permission checks), the EER prepare, submit,
 * cancel and query calls, the signing of prescription and dispensing packages, and
 * doctor-pharmacist consultations.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.QueryService;

namespace TALRITIX.eHealth.IK.IKServer
{
    /// <summary>
    /// Operacije e-receptov: v procesu jih izvaja Operations, v seji oddaljenega namizja pa jih FileWatcher
    /// pošlje prek datotek na IKServer.
    /// </summary>
    [ServiceContract]
    public interface IOperations
    {
        /// <summary>
        /// The certificate's public key arrives as Base64 text, so it crosses the service boundary
        /// as a string.
        /// </summary>
        [OperationContract]
        Odgovor Login(string b64EncodedCertPublicKey, S35VirCertifikata virCertifikata, Institucija institucija);

        [OperationContract]
        Odgovor Logout();

        /// <summary>
        /// The whole configuration is passed as a single string.
        /// </summary>
        [OperationContract]
        void Configure(string configuration);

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

        /// <summary>
        /// These signatures match IPrescribeService, IDispenseService and IQueryService one-to-one,
        /// so an implementation can hand the arguments straight to those adapters.
        /// </summary>
        [OperationContract]
        CDAWrapper preparePrescriptionOperation(string preparePrescriptionRequest);

        [OperationContract]
        CDAWrapper prepareDispenseOperation(string prepareDispenseRequest);

        [OperationContract]
        string prescribeWithSignatureOperation(DocWithSignatureParamsType prescribeWithSignatureRequest);

        [OperationContract]
        string dispenseWithSignatureOperation(DocWithSignatureParamsType dispenseWithSignatureRequest);

        [OperationContract]
        string customQuery(string queryRequest);

        [OperationContract]
        string customQueryExtended(string queryRequest);

        [OperationContract]
        PrescriptionInfo queryDispenseById(string queryRequest);

        [OperationContract]
        PrescriptionInfo queryDispenseByItemId(string queryRequest);

        [OperationContract]
        PrescriptionInfo queryPrescriptionByGeneratedId(string queryRequest);

        [OperationContract]
        PrescriptionInfo queryPrescriptionById(string queryRequest);

        [OperationContract]
        PrescriptionInfo queryPrescriptionByItemId(string queryRequest);

        /// <summary>
        /// pingIKServer answers with an Odgovor, while ping returns a string like
        /// IQueryService.ping.
        /// </summary>
        [OperationContract]
        Odgovor pingIKServer();

        [OperationContract]
        string ping();

        /// <summary>
        /// The Podpis methods take a package as a string and return a PodpisOdgovor; the matching
        /// Operation methods take a DocWithSignatureParamsType instead.
        /// </summary>
        [OperationContract]
        PodpisOdgovor PodpisPaketaReceptov(string paketReceptov);

        [OperationContract]
        PodpisOdgovor PodpisRazveljavitvePaketaReceptov(string paketReceptov);

        [OperationContract]
        PodpisOdgovor PodpisZavrnitvePaketaReceptov(string paketReceptov);

        [OperationContract]
        string cancelPrescriptionOperation(DocWithSignatureParamsType cancelPrescriptionWithSignatureRequest);

        [OperationContract]
        string rejectPrescriptionOperation(DocWithSignatureParamsType rejectPrescriptionWithSignatureRequest);

        [OperationContract]
        PodpisOdgovor PodpisIzdajeZdravila(string izdajaZdravila);

        [OperationContract]
        PodpisOdgovor PodpisRazveljavitveIzdajeZdravila(string izdajaZdravila);

        [OperationContract]
        string cancelDispenseOperation(DocWithSignatureParamsType cancelDispenseWithSignatureRequest);

        [OperationContract]
        void SetReturnSignature(bool vrniPodpis);

        [OperationContract]
        DateTime GetTokenExpirationDate();

        [OperationContract]
        bool HasInstitutionAuthorization(string idBPI);

        [OperationContract]
        bool IsAuthorized(string permission);

        [OperationContract]
        Odgovor NovoSporociloZdravnika(string idPredpisa, string sporocilo, Zdravnik zdravnik);

        [OperationContract]
        Odgovor NovoSporociloFarmacevta(string idPredpisa, string sporocilo, Farmacevt farmacevt);

        /// <summary>
        /// DateTime parameters cannot be null, so both dates are always sent and datumIzbran
        /// travels beside them as a separate bool.
        /// </summary>
        [OperationContract]
        IsciSporocilaOdgovor IsciSporocila(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo, bool datumIzbran, int tipKonzultacije);

        /// <summary>
        /// Both system-message calls identify the person asking with a ZdravstveniDelavec, whereas
        /// IsciSporocila takes BPI strings.
        /// </summary>
        [OperationContract]
        IsciSistemskaSporocilaOdgovor IsciSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec);

        [OperationContract]
        Odgovor PreberiSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec);
    }
}
