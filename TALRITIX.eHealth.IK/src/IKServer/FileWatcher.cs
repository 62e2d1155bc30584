/*
 * Implements IOperations by exchanging files instead of calling a service directly. Each operation
 * builds a request object, serializes it to text with SerializationHelper, and passes it to the
 * single FileSystemWatcherHelper. Operations that expect an answer go through one of two
 * RequestAndReply overloads. These write the request, wait for the matching response file, read it
 * and deserialize it into the result type. Configure and SetReturnSignature only write a request
 * and return without waiting. Login can also show a Windows Forms dialog and open a browser, so
 * that call may block on user input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Web.Configuration;
using System.Windows.Forms;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.PrehodPoravnavaModel;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Remote;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.QueryService;

namespace TALRITIX.eHealth.IK.IKServer
{
    /// <summary>
    /// Every public method follows the same pattern: build a Model.Remote request object, serialize
    /// it, then write it through the helper. Some request objects carry application set to
    /// ERecepti; the FHIR, query, ping, signing and IsAuthorized requests do not set it.
    /// </summary>
    public class FileWatcher : IOperations
    {
        #region Members

        /// <summary>
        /// The only state the instance holds. Every request and reply goes through it, so all
        /// operations share its folders and its waiting behaviour.
        /// </summary>
        private readonly FileSystemWatcherHelper fsWatcherHelper;

        #endregion

        //#############################################
        #region Constructor

        public FileWatcher(Konfiguracija.Konfiguracija settings)
        {
            // The helper is built once from the settings. Changing the settings object later has
            // effect only if the helper itself reads from it.
            fsWatcherHelper = new FileSystemWatcherHelper(settings);
        }

        #endregion

        //#############################################
        #region IOperations
        //#############################################
        #region Base

        public Odgovor Login(string b64EncodedCertPublicKey, S35VirCertifikata virCertifikata, Institucija institucija)
        {
            string requestString;

            // The institution is serialized on its own into a string field, and then the whole
            // Login object is serialized again. The request therefore carries serialized text
            // nested inside serialized text. virCertifikata is sent as its GetValue form, not as
            // the enum.
            var object2Send = new Login { b64EncodedCertPublicKey = b64EncodedCertPublicKey, virCertifikata = virCertifikata.GetValue(), institucija = SerializationHelper.Serialize(institucija), application = Model.Application.ERecepti.GetValue() };
            requestString = SerializationHelper.Serialize(object2Send);

            // If no response file arrives, the result is the RemoteFileTimeout error Odgovor,
            // because T is exactly Odgovor. Its Sifra is RemoteFileTimeout, so the AddNewRole
            // branch below is skipped and the error is returned as is.
            var odgovor = RequestAndReply<Odgovor>(requestString);
            // The dialog appears only when all of these hold: the status is Napaka, there is
            // exactly one message, and its Sifra is AddNewRole. A reply with two messages, or with
            // a null list, is returned without any prompt.
            if (odgovor.Status == S11StatusOperacije.Napaka &&
               odgovor.SeznamSporocil != null && odgovor.SeznamSporocil.Length == 1 &&
               odgovor.SeznamSporocil[0].Sifra == "AddNewRole")
            {
                // This is a modal Yes/No box, so the method does not return until the user
                // answers. Its text comes from the server message Opis.
                if (MessageBox.Show(odgovor.SeznamSporocil[0].Opis,
                    "Nepooblaščen dostop", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // The message Id field carries the link to open. It is not used as an
                    // identifier here.
                    var link = odgovor.SeznamSporocil[0].Id;
                    Uri uri;
                    // A link is opened only if it is non-null, parses as an absolute URI and uses
                    // http or https. Anything else, such as a relative path or a file: URI, is
                    // silently ignored.
                    if (link != null && Uri.TryCreate(link, UriKind.Absolute, out uri) &&
                        (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                        System.Diagnostics.Process.Start(uri.AbsoluteUri);
                }
            }

            // The reply is returned unchanged whichever button the user pressed. Callers still see
            // the Napaka status.
            return odgovor;
        }

        public Odgovor Logout()
        {
            string requestString;

            Logout log = new Logout { application = Model.Application.ERecepti.GetValue() };
            requestString = SerializationHelper.Serialize(log);

            // On timeout this returns the RemoteFileTimeout error Odgovor and does not throw.
            var odgovor = RequestAndReply<Odgovor>(requestString);

            return odgovor;

        }

        public void Configure(string configuration)
        {
            // The configuration string is written as-is, without SerializationHelper. The method
            // does not wait for, or check, any response.
            Request(configuration);
        }

        public Model.EHealthBase.Institucija VrniInstitucijo()
        {
            Model.Remote.VrniInstitucijo institution = new Model.Remote.VrniInstitucijo { application = Model.Application.ERecepti.GetValue() };
            // The reply type is Institucija, not Odgovor, so a missing response file makes
            // RemoteFileTimeout throw an Exception instead of returning null.
            var odgovor = RequestAndReply<Model.EHealthBase.Institucija>(SerializationHelper.Serialize(institution));

            return odgovor;
        }

        public string VrniIdBPI()
        {
            Model.Remote.VrniIdBPI o = new Model.Remote.VrniIdBPI { application = Model.Application.ERecepti.GetValue() };
            // The string overload is used, so a timeout throws the generic Exception. This applies
            // equally to VrniId, VrniNaziv and the other string-returning calls.
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string VrniId()
        {
            Model.Remote.VrniId o = new Model.Remote.VrniId { application = Model.Application.ERecepti.GetValue() };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string VrniNaziv()
        {
            Model.Remote.VrniNaziv o = new Model.Remote.VrniNaziv { application = Model.Application.ERecepti.GetValue() };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public bool IsFarmacevt()
        {
            Model.Remote.IsFarmacevt o = new Model.Remote.IsFarmacevt { application = Model.Application.ERecepti.GetValue() };
            // The value-type overload deserializes the response as Reply and unboxes Reply.Object
            // to bool. If Object is null, unboxing throws NullReferenceException. If Object is
            // boxed as another type, the cast throws InvalidCastException.
            var odgovor = RequestAndReply<Model.Remote.Reply, bool>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public bool IsSestraAdministrator()
        {
            Model.Remote.IsSestraAdministrator o = new Model.Remote.IsSestraAdministrator { application = Model.Application.ERecepti.GetValue() };
            var odgovor = RequestAndReply<Model.Remote.Reply, bool>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public List<string> VrniVloge()
        {
            VrniVloge o = new VrniVloge { application = Model.Application.ERecepti.GetValue() };
            // The reply is deserialized straight into a list. Whether an empty reply gives null or
            // an empty list depends on SerializationHelper.
            var odgovor = RequestAndReply<List<string>>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string GetClientCertificatePublicKey()
        {
            GetClientCertificatePublicKey o = new GetClientCertificatePublicKey { application = Model.Application.ERecepti.GetValue() };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        #endregion
        //#############################################
        #region FHIR-PH

        public CDAWrapper preparePrescriptionOperation(string preparePrescriptionRequest)
        {
            // The request text is passed through unchanged inside the wrapper object and is not
            // parsed here.
            preparePrescriptionOperation o = new preparePrescriptionOperation { preparePrescriptionRequest = preparePrescriptionRequest };
            var odgovor = RequestAndReply<CDAWrapper>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public CDAWrapper prepareDispenseOperation(string prepareDispenseRequest)
        {
            prepareDispenseOperation o = new prepareDispenseOperation { prepareDispenseRequest = prepareDispenseRequest };
            var odgovor = RequestAndReply<CDAWrapper>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string prescribeWithSignatureOperation(DocWithSignatureParamsType prescribeWithSignatureRequest)
        {
            // As in Login, the signature parameters are serialized first into a string field, and
            // then the wrapper is serialized again.
            prescribeWithSignatureOperation o = new prescribeWithSignatureOperation { prescribeWithSignatureRequest = SerializationHelper.Serialize(prescribeWithSignatureRequest) };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string dispenseWithSignatureOperation(DocWithSignatureParamsType dispenseWithSignatureRequest)
        {
            // Uses the same double serialization as prescribeWithSignatureOperation, with the
            // dispense wrapper type.
            dispenseWithSignatureOperation o = new dispenseWithSignatureOperation { dispenseWithSignatureRequest = SerializationHelper.Serialize(dispenseWithSignatureRequest) };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        #endregion
        //#############################################
        #region Query

        public string customQuery(string queryRequest)
        {
            customQuery o = new customQuery { queryRequest = queryRequest };
            // The extended query differs from customQuery only in the wrapper type written to the
            // file. The query text and the string reply are handled the same way.
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string customQueryExtended(string queryRequest)
        {
            customQueryExtended o = new customQueryExtended { queryRequest = queryRequest };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PrescriptionInfo queryDispenseById(string queryRequest)
        {
            queryDispenseById o = new queryDispenseById { queryRequest = queryRequest };
            // The four queryDispense/queryPrescription methods differ only in the wrapper type.
            // Each returns PrescriptionInfo and throws on timeout, because that type is not
            // Odgovor.
            var odgovor = RequestAndReply<PrescriptionInfo>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PrescriptionInfo queryDispenseByItemId(string queryRequest)
        {
            queryDispenseByItemId o = new queryDispenseByItemId { queryRequest = queryRequest };
            var odgovor = RequestAndReply<PrescriptionInfo>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PrescriptionInfo queryPrescriptionByGeneratedId(string queryRequest)
        {
            queryPrescriptionByGeneratedId o = new queryPrescriptionByGeneratedId { queryRequest = queryRequest };
            var odgovor = RequestAndReply<PrescriptionInfo>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PrescriptionInfo queryPrescriptionById(string queryRequest)
        {
            queryPrescriptionById o = new queryPrescriptionById { queryRequest = queryRequest };
            var odgovor = RequestAndReply<PrescriptionInfo>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PrescriptionInfo queryPrescriptionByItemId(string queryRequest)
        {
            queryPrescriptionByItemId o = new queryPrescriptionByItemId { queryRequest = queryRequest };
            var odgovor = RequestAndReply<PrescriptionInfo>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        #endregion
        //#############################################
        #region Ping

        public Odgovor pingIKServer()
        {
            pingIKServer o = new pingIKServer();
            // Because the reply type is Odgovor, a missing response yields an Odgovor with status
            // Napaka and Sifra RemoteFileTimeout. This makes it usable as a check that does not
            // throw.
            var odgovor = RequestAndReply<Odgovor>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string ping()
        {
            ping o = new ping();
            // Unlike pingIKServer, this string-returning ping throws when no response file
            // arrives.
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        #endregion
        //#############################################
        #region PrehodPoravnave

        public PodpisOdgovor PodpisPaketaReceptov(string paketReceptov)
        {

            PodpisPaketaReceptov o = new PodpisPaketaReceptov { paketReceptov = paketReceptov };
            // PodpisOdgovor is compared by exact type in RemoteFileTimeout. Even if it derives
            // from Odgovor, a timeout here throws instead of returning an error object.
            var odgovor = RequestAndReply<PodpisOdgovor>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PodpisOdgovor PodpisRazveljavitvePaketaReceptov(string paketReceptov)
        {

            PodpisRazveljavitvePaketaReceptov o = new PodpisRazveljavitvePaketaReceptov { paketReceptov = paketReceptov };
            var odgovor = RequestAndReply<PodpisOdgovor>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PodpisOdgovor PodpisZavrnitvePaketaReceptov(string paketReceptov)
        {

            PodpisZavrnitvePaketaReceptov o = new PodpisZavrnitvePaketaReceptov { paketReceptov = paketReceptov };
            var odgovor = RequestAndReply<PodpisOdgovor>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string cancelPrescriptionOperation(DocWithSignatureParamsType cancelPrescriptionWithSignatureRequest)
        {

            // The public name and the wrapper type differ: cancelPrescriptionOperation sends
            // cancelPrescriptionWithSignatureOperation. The parameters are serialized twice, as in
            // the other signature calls.
            cancelPrescriptionWithSignatureOperation o = new cancelPrescriptionWithSignatureOperation { cancelPrescriptionWithSignatureRequest = SerializationHelper.Serialize(cancelPrescriptionWithSignatureRequest) };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string rejectPrescriptionOperation(DocWithSignatureParamsType rejectPrescriptionWithSignatureRequest)
        {

            // Mirrors cancelPrescriptionOperation, using the reject wrapper type.
            rejectPrescriptionWithSignatureOperation o = new rejectPrescriptionWithSignatureOperation { rejectPrescriptionWithSignatureRequest = SerializationHelper.Serialize(rejectPrescriptionWithSignatureRequest) };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PodpisOdgovor PodpisIzdajeZdravila(string izdajaZdravila)
        {

            // The dispense payload is sent as a plain string field. No nested serialization
            // happens here.
            PodpisIzdajeZdravila o = new PodpisIzdajeZdravila { izdajaZdravila = izdajaZdravila };
            var odgovor = RequestAndReply<PodpisOdgovor>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public PodpisOdgovor PodpisRazveljavitveIzdajeZdravila(string izdajaZdravila)
        {

            PodpisRazveljavitveIzdajeZdravila o = new PodpisRazveljavitveIzdajeZdravila { izdajaZdravila = izdajaZdravila };
            var odgovor = RequestAndReply<PodpisOdgovor>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public string cancelDispenseOperation(DocWithSignatureParamsType cancelDispenseWithSignatureRequest)
        {

            // Sent as cancelDispenseWithSignatureOperation, with the parameters serialized into a
            // string first.
            cancelDispenseWithSignatureOperation o = new cancelDispenseWithSignatureOperation { cancelDispenseWithSignatureRequest = SerializationHelper.Serialize(cancelDispenseWithSignatureRequest) };
            var odgovor = RequestAndReply<string>(SerializationHelper.Serialize(o));

            return odgovor;
        }



        public void SetReturnSignature(bool vrniPodpis)
        {
            SetReturnSignature o = new SetReturnSignature { vrniPodpis = vrniPodpis };
            // Written without waiting, so the caller gets no confirmation that the setting was
            // applied before its next request.
            Request(SerializationHelper.Serialize(o));
        }

        #endregion
        //#############################################
        #region Tokens

        public DateTime GetTokenExpirationDate()
        {
            Model.Remote.GetTokenExpirationDate reply = new Model.Remote.GetTokenExpirationDate { application = Model.Application.ERecepti.GetValue() };
            // The date travels boxed in Reply.Object and is unboxed to DateTime. A timeout throws,
            // because value types have no error-object path.
            var odgovor = RequestAndReply<Reply, DateTime>(SerializationHelper.Serialize(reply));

            return odgovor;
        }

        #endregion
        //#############################################
        #region Authorization

        public bool HasInstitutionAuthorization(string idBPI)
        {
            HasInstitutionAuthorization o = new HasInstitutionAuthorization { idBPI = idBPI, application = Model.Application.ERecepti.GetValue() };
            // Unlike IsAuthorized, this request includes the application value along with the
            // idBPI being checked.
            var odgovor = RequestAndReply<Reply, bool>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        public bool IsAuthorized(string permission)
        {
            IsAuthorized o = new IsAuthorized { permission = permission };
            // The permission string is sent without an application value. The boolean comes back
            // through Reply.Object.
            var odgovor = RequestAndReply<Reply, bool>(SerializationHelper.Serialize(o));

            return odgovor;
        }

        #endregion
        //#############################################
        #region Sporocila

        public Odgovor NovoSporociloZdravnika(string idPredpisa, string sporocilo, Zdravnik zdravnik)
        {
            // A null zdravnik is sent as a null posiljatelj. Otherwise the doctor fields are
            // copied into ZdravstveniDelavecRemote with IsZdravnik true and VrstaZdravnika
            // converted with GetValue.
            var obj = new NovoSporociloZdravnika { idPredpisa = idPredpisa, sporocilo = sporocilo, posiljatelj = zdravnik == null ? null : new Remote.ZdravstveniDelavecRemote { IsZdravnik = true, Email = zdravnik.Email, IdBPI = zdravnik.IdBPI, Ime = zdravnik.Ime, Predpona = zdravnik.Predpona, Priimek = zdravnik.Priimek, Pripona = zdravnik.Pripona, Telefon = zdravnik.Telefon, VrstaZdravnika = zdravnik.VrstaZdravnika.GetValue() } };

            string request = SerializationHelper.Serialize(obj);
            var odgovor = RequestAndReply<Odgovor>(request);

            return odgovor;
        }

        public Odgovor NovoSporociloFarmacevta(string idPredpisa, string sporocilo, Farmacevt farmacevt)
        {
            // The pharmacist is mapped like the doctor in NovoSporociloZdravnika, but with
            // IsZdravnik false and VrstaZdravnika left null.
            var obj = new NovoSporociloFarmacevta { idPredpisa = idPredpisa, sporocilo = sporocilo, posiljatelj = farmacevt == null ? null : new Remote.ZdravstveniDelavecRemote { IsZdravnik = false, Email = farmacevt.Email, IdBPI = farmacevt.IdBPI, Ime = farmacevt.Ime, Predpona = farmacevt.Predpona, Priimek = farmacevt.Priimek, Pripona = farmacevt.Pripona, Telefon = farmacevt.Telefon, VrstaZdravnika = null } };

            string request = SerializationHelper.Serialize(obj);
            var odgovor = RequestAndReply<Odgovor>(request);

            return odgovor;
        }

        public IsciSporocilaOdgovor IsciSporocila(string idPredpisa, string idPacienta, string poizvedovalecBPI,
            string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo,
            bool datumIzbran, int tipKonzultacije)
        {
            // All filters are copied unchanged. datumOd and datumDo are sent even when datumIzbran
            // is false, and the flag travels alongside them.
            IsciSporocila poizvedba = new IsciSporocila
            {
                idPredpisa = idPredpisa,
                idPacienta = idPacienta,
                poizvedovalecBPI = poizvedovalecBPI,
                poizvedovalecInstitucijaBPI = poizvedovalecInstitucijaBPI,
                datumOd = datumOd,
                datumDo = datumDo,
                datumIzbran = datumIzbran,
                tipKonzultacije = tipKonzultacije
            };

            var odgovor = RequestAndReply<IsciSporocilaOdgovor>(SerializationHelper.Serialize(poizvedba));

            return odgovor;
        }

        public IsciSistemskaSporocilaOdgovor IsciSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec)
        {
            // Any ZdravstveniDelavec passed in is mapped with IsZdravnik set to true, and
            // VrstaZdravnika is not filled in. A null poizvedovalec is sent as null.
            var obj = new IsciSistemskaSporocila { idPredpisa = idPredpisa, poizvedovalec = poizvedovalec == null ? null : new Remote.ZdravstveniDelavecRemote { IsZdravnik = true, Email = poizvedovalec.Email, IdBPI = poizvedovalec.IdBPI, Ime = poizvedovalec.Ime, Predpona = poizvedovalec.Predpona, Priimek = poizvedovalec.Priimek, Pripona = poizvedovalec.Pripona, Telefon = poizvedovalec.Telefon } };
            string request = SerializationHelper.Serialize(obj);
            var odgovor = RequestAndReply<IsciSistemskaSporocilaOdgovor>(request);

            return odgovor;
        }
        
        public Odgovor PreberiSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec)
        {
            // Uses the same mapping as IsciSistemskaSporocila. The reply is an Odgovor, so a
            // timeout returns the error Odgovor instead of throwing.
            var obj = new PreberiSistemskaSporocila { idPredpisa = idPredpisa, poizvedovalec = poizvedovalec == null ? null : new Remote.ZdravstveniDelavecRemote { IsZdravnik = true, Email = poizvedovalec.Email, IdBPI = poizvedovalec.IdBPI, Ime = poizvedovalec.Ime, Predpona = poizvedovalec.Predpona, Priimek = poizvedovalec.Priimek, Pripona = poizvedovalec.Pripona, Telefon = poizvedovalec.Telefon } };
            string request = SerializationHelper.Serialize(obj);
            var odgovor = RequestAndReply<Odgovor>(request);

            return odgovor;
        }

        #endregion

        #endregion
        //#############################################
        #region Private
        //#############################################

        private void Request(String request)
        {
            // The request file name returned by WriteRequest is discarded, because no reply is
            // awaited.
            fsWatcherHelper.WriteRequest(request);
            return;
        }

        private T RequestAndReply<T>(String request) where T : class
        {
            // The returned request file identifies which response to wait for. WaitForResponse
            // uses it to find the matching answer.
            var requestFile = fsWatcherHelper.WriteRequest(request);
            string responseFile;

            // On success, responseFile holds the response file, which is then read and
            // deserialized into T.
            if (fsWatcherHelper.WaitForResponse(requestFile, out responseFile))
            {
                return SerializationHelper.Deserialize<T>(fsWatcherHelper.Read(responseFile));
            }
            // On failure, RemoteFileTimeout either returns an Odgovor, which the as cast passes
            // through when T is Odgovor, or throws for every other T. This path therefore never
            // returns null.
            return RemoteFileTimeout<T>() as T;
        }

        /// <summary>
        /// The value-type overload is used for bool and DateTime results. The reply is always read
        /// as a Reply subclass, and its Object is unboxed to T2.
        /// </summary>
        private T2 RequestAndReply<T, T2>(String request) where T : Reply where T2 : struct
        {
            var requestFile = fsWatcherHelper.WriteRequest(request);
            string responseFile = null;

            if (fsWatcherHelper.WaitForResponse(requestFile, out responseFile))
            {
                // Object must already be a boxed T2. For example, a boxed int for a bool request
                // throws InvalidCastException.
                return (T2)SerializationHelper.Deserialize<T>(fsWatcherHelper.Read(responseFile)).Object;
            }
            // A value type has no error object to return, so a missing response always throws
            // here.
            throw new Exception("Datoteka odgovora ni bila prejeta v predvidenem času.");
        }

        private static object RemoteFileTimeout<T>() where T : class
        {
            // This is an exact type comparison, so subclasses such as PodpisOdgovor are not
            // matched. For example, Login timing out gets the error Odgovor, while VrniInstitucijo
            // throws.
            if (typeof(T) == typeof(Odgovor))
            {
                Odgovor result = new Odgovor();
                result.Status = S11StatusOperacije.Napaka;
                // Builds a single message with Sifra RemoteFileTimeout, so callers can tell a
                // missing response apart from a server-reported Napaka.
                result.SeznamSporocil = new Sporocilo[] { new Sporocilo() { Sifra = "RemoteFileTimeout", Opis = "Datoteka odgovora ni bila prejeta v predvidenem času." } };
                return result;
            }
            // Uses the same message text as the value-type overload. Callers cannot tell the two
            // timeout paths apart by their exception type.
            throw new Exception("Datoteka odgovora ni bila prejeta v predvidenem času.");
        }
        #endregion
    }
}
