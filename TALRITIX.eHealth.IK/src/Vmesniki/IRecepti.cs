/*
 * Declares the public contract for the e-prescription operations: configuration, login and logout,
 * preparing, visualising, signing, submitting, revoking and rejecting prescription packages
 * (PaketReceptov) and dispensations (IzdajaZdravila), lookups, searches, messages, code lists and
 * pings. Many operations come in two forms: one takes model objects and returns a typed response,
 * mostly Odgovor-based, and a twin with the XML suffix takes and returns strings, with model
 * arguments passed as XML text and most enum arguments as plain strings. Submitting, revoking and
 * rejecting take the signature as a separate podpis string next to the document. Some members have
 * no XML twin: Ping, Echo, the ToHL7String overloads and GetClientCertificate.
 */
using System;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Dokumenti;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Vmesniki
{
    /// <summary>
    /// Javni vmesnik e-receptov (COM): vsaka metoda ima tudi obliko *XML, ki sprejme in vrne XML nize.
    /// </summary>
    public interface IRecepti
    {
        Odgovor KonfigurirajOkolje(string okolje);
        Odgovor Konfiguriraj(string konfiguracija);
        /// <summary>
        /// The certificate is given as a base64 string of its public key; LoginXML takes
        /// virCertifikata and institucija as strings instead of the S35VirCertifikata enum and the
        /// Institucija object.
        /// </summary>
        Odgovor Login(string b64EncodedCertPublicKey, Model.Enum.S35VirCertifikata virCertifikata, Institucija institucija);
        Odgovor Logout();
        IzbiraCertifikataOdgovor IzbiraCertifikata();
        VrniStatusPrijaveOdgovor VrniStatusPrijave();
        VrniUrlZaOddajoVlogeOdgovor VrniUrlZaOddajoVloge(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso, bool zdravnik);
        PripraviPaketReceptovOdgovor PripraviPaketReceptov(PaketReceptov paketReceptov);
        VizualizacijaOdgovor VizualizacijaPaketaReceptov(PaketReceptov paketReceptov);
        OddajaDokumentaOdgovor OddajPaketReceptov(PaketReceptov paketReceptov, string podpis);
        OddajaDokumentaOdgovor RazveljaviPaketReceptov(PaketReceptov paketReceptov, string razlog, string podpis);
        OddajaDokumentaOdgovor ZavrniPaketReceptov(PaketReceptov paketReceptov, string razlog, string podpis);
        /// <summary>
        /// vrniPodpis chooses whether the returned package also carries its signature;
        /// VrniIzdajoZdravila takes the same flag.
        /// </summary>
        VrniPaketReceptovOdgovor VrniPaketReceptov(string paketReceptovId, bool vrniPodpis);
        VrniReceptOdgovor VrniRecept(string predpisZdravilaId);
        VrniIzdanoZdraviloOdgovor VrniIzdanoZdravilo(string IdIzdanegaZdravila);
        VizualizacijaOdgovor VizualizacijaRazveljavitvePaketaReceptov(PaketReceptov paketReceptov, string razlog);
        VizualizacijaOdgovor VizualizacijaZavrnitvePaketaReceptov(PaketReceptov paketReceptov, string razlog);
        PripraviIzdajoZdravilaOdgovor PripraviIzdajoZdravila(IzdajaZdravila izdajaZdravila);
        VizualizacijaOdgovor VizualizacijaIzdajeZdravila(IzdajaZdravila izdajaZdravila);
        /// <summary>
        /// Unlike the prescription submit methods, this one also takes podpisZahtevan alongside
        /// podpis.
        /// </summary>
        OddajaDokumentaOdgovor OddajIzdajoZdravila(IzdajaZdravila izdajaZdravila, string podpis, bool podpisZahtevan);
        VizualizacijaOdgovor VizualizacijaRazveljavitveIzdajeZdravila(IzdajaZdravila izdajaZdravila, string razlog);
        OddajaDokumentaOdgovor RazveljaviIzdajoZdravila(IzdajaZdravila izdajaZdravila, string razlog, string podpis);
        VrniIzdajoZdravilaOdgovor VrniIzdajoZdravila(string izdajaZdravilaId, bool vrniPodpis);
        /// <summary>
        /// Changes the status of several prescriptions in one call, all tied to a single
        /// izdajaZdravilaId; razlogRazveljavitve goes with the new status.
        /// </summary>
        SpremeniStatusReceptaOdgovor SpremeniStatusRecepta(string[] predpisiZdravilId, string izdajaZdravilaId, Farmacevt farmacevt, Pacient pacient, S07StatusRecepta noviStatus, string razlogRazveljavitve);
        /// <summary>
        /// Searches by patient identifiers within the datumOd to datumDo range.
        /// </summary>
        IsciPaketReceptovOdgovor IsciPaketReceptov(string zzzsIdPacienta, string EMSO, DateTime datumOd, DateTime datumDo);
        IsciRecepteOdgovor IsciRecepte(ReceptIskalniFilter filter);
        IsciRecepte2Odgovor IsciRecepte2(ReceptIskalniFilter filter);
        PodpisOdgovor VizualizacijaInPodpisPaketaReceptov(PaketReceptov paketReceptov);
        PodpisOdgovor VizualizacijaInPodpisIzdajeZdravila(IzdajaZdravila izdajaZdravila);
        PodpisOdgovor VizualizacijaInPodpisRazveljavitvePaketaReceptov(PaketReceptov paketReceptov, string razlog);
        PodpisOdgovor VizualizacijaInPodpisZavrnitvePaketaReceptov(PaketReceptov paketReceptov, string razlog);
        PodpisOdgovor VizualizacijaInPodpisRazveljavitveIzdajeZdravila(IzdajaZdravila izdajaZdravila, string razlog);
        /// <summary>
        /// The two PreveriPodpisDokumenta overloads both take three arguments; the call picks one
        /// by the type of the second argument, either a signature string with the document text, or
        /// an S01TipDokumenta with a document id.
        /// </summary>
        Odgovor PreveriPodpisDokumenta(string dokument, string podpis, bool prikaz);
        Odgovor PreveriPodpisDokumenta(string dokumentId, S01TipDokumenta tipDokumenta, bool prikaz);
        /// <summary>
        /// Returns a bool, while PingEER, PingVS and PingIKServer return an Odgovor.
        /// </summary>
        bool Ping();
        Odgovor PingEER();
        string Echo(string echo);
        Odgovor PingVS();
        Odgovor PingIKServer();
        string PripraviPaketReceptovXML(string paketReceptovXML);
        string OddajPaketReceptovXML(string paketReceptovXML, string podpis);
        string OddajPaketIzdajZdravilXML(string paketIzdajZdravilXML, string podpis, bool podpisZahtevan);
        string RazveljaviPaketReceptovXML(string paketReceptovXML, string razlog, string podpis);
        string ZavrniPaketReceptovXML(string paketReceptovXML, string razlog, string podpis);
        string PripraviIzdajoZdravilaXML(string izdajaZdravilaXML);
        string OddajIzdajoZdravilaXML(string izdajaZdravilaXML, string podpis, bool podpisZahtevan);
        string RazveljaviIzdajoZdravilaXML(string izdajaZdravilaXML, string razlog, string podpis);
        string VrniPaketReceptovXML(string paketReceptovId, bool vrniPodpis);
        /// <summary>
        /// Returns an array of strings, where the typed IsciPaketReceptov returns a single response
        /// object.
        /// </summary>
        string[] IsciPaketReceptovXML(string zzzsIdPacienta, string EMSO, DateTime datumOd, DateTime datumDo);
        string VrniReceptXML(string predpisZdravilaId);
        string VrniIzdajoZdravilaXML(string izdajaZdravilaId, bool vrniPodpis);
        string VrniIzdanoZdraviloXML(string IdIzdanegaZdravila);
        string IsciRecepteXML(string receptIskalniFilterXML);
        string IsciRecepte2XML(string receptIskalniFilterXML);
        /// <summary>
        /// noviStatus is a string here, where the typed form takes S07StatusRecepta; farmacevt and
        /// pacient arrive as XML text.
        /// </summary>
        string SpremeniStatusReceptaXML(string[] predpisiZdravilId, string izdajaZdravilaId, string farmacevtXML, string pacientXML, string noviStatus, string razlogRazveljavitve);
        string LoginXML(string b64EncodedCertPublicKey, string virCertifikata, string institucija);
        string LogoutXML();
        string KonfigurirajOkoljeXML(string okolje);
        string KonfigurirajXML(string konfiguracija);
        string VizualizacijaPaketaReceptovXML(string paketReceptovXML);
        string VizualizacijaInPodpisPaketaReceptovXML(string paketReceptovXML);
        string VizualizacijaInPodpisRazveljavitvePaketaReceptovXML(string paketReceptovXML, string razlog);
        string VizualizacijaInPodpisZavrnitvePaketaReceptovXML(string paketReceptovXML, string razlog);
        string VizualizacijaIzdajeZdravilaXML(string izdajaZdravilaXML);
        string VizualizacijaInPodpisIzdajeZdravilaXML(string izdajaZdravilaXML);
        string VizualizacijaRazveljavitveIzdajeZdravilaXML(string izdajaZdravilaXML, string razlog);
        string VizualizacijaInPodpisRazveljavitveIzdajeZdravilaXML(string izdajaZdravilaXML, string razlog);
        string PreveriPodpisDokumentaXML(string dokument, string podpis, bool prikaz);
        /// <summary>
        /// In this XML overload tipDokumenta stays the S01TipDokumenta enum rather than a string,
        /// so it differs from its sibling only by that argument's type.
        /// </summary>
        string PreveriPodpisDokumentaXML(string dokumentId, S01TipDokumenta tipDokumenta, bool prikaz);
        string IzbiraCertifikataXML();
        string VrniUrlZaOddajoVlogeXML(string zdravstveniDelavecBPI, string institucijaBPI, string email, string tel, string emso, bool zdravnik);
        /// <summary>
        /// posiljatelj is one string here, while the typed NovoSporocilo has separate overloads for
        /// a Zdravnik and a Farmacevt sender.
        /// </summary>
        string NovoSporociloXML(string idPredpisa, string sporocilo, string posiljatelj);
        /// <summary>
        /// datumIzbran is passed next to datumOd and datumDo, and tipKonzultacije is a plain int
        /// rather than an enum.
        /// </summary>
        string IsciSporocilaXML(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo, bool datumIzbran, int tipKonzultacije);
        string IsciSistemskaSporocilaXML(string idPredpisa, string poizvedovalec);
        string PreberiSistemskaSporocilaXML(string idPredpisa, string poizvedovalec);
        string NaloziSifrantXML(string sifrantTip, DateTime datumZadnjeSpremembe);
        string PingEERXML();
        string PingVSXML();
        string PingIKServerXML();
        /// <summary>
        /// The defaults stornacija = false and razlogStornacije = null apply only to calls made
        /// through this interface; a call through the implementing class uses that class's own
        /// defaults.
        /// </summary>
        string ToHL7String(EHealthDocumentBase doc, bool stornacija = false, string razlogStornacije = null);
        /// <summary>
        /// Same optional cancellation arguments as the EHealthDocumentBase overload; the compiler
        /// picks the overload by the static type of the first argument.
        /// </summary>
        string ToHL7String(IzdajaZdravila izdajaZdravila, bool stornacija = false, string razlogStornacije = null);
        string ToHL7String(PaketReceptov paketReceptov, bool stornacija = false, string razlogStornacije = null);
        /// <summary>
        /// datumZadnjeSpremembe is passed with the sifrantTip code-list type.
        /// </summary>
        NaloziSifrantOdgovor NaloziSifrant(string sifrantTip, DateTime datumZadnjeSpremembe);
        /// <summary>
        /// The sender type alone, Zdravnik or Farmacevt, selects between these two overloads.
        /// </summary>
        Odgovor NovoSporocilo(string idPredpisa, string sporocilo, Zdravnik posiljatelj);
        Odgovor NovoSporocilo(string idPredpisa, string sporocilo, Farmacevt posiljatelj);
        IsciSporocilaOdgovor IsciSporocila(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI, DateTime datumOd, DateTime datumDo, bool datumIzbran, int tipKonzultacije);
        /// <summary>
        /// The typed form takes the caller as a ZdravstveniDelavec, where the XML form takes
        /// poizvedovalec as a string; PreberiSistemskaSporocila follows the same pattern.
        /// </summary>
        IsciSistemskaSporocilaOdgovor IsciSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec);
        Odgovor PreberiSistemskaSporocila(string idPredpisa, ZdravstveniDelavec poizvedovalec);
        /// <summary>
        /// Returns the client certificate as a raw byte array, with no Odgovor wrapper and no XML
        /// twin.
        /// </summary>
        byte[] GetClientCertificate();
    }
}
