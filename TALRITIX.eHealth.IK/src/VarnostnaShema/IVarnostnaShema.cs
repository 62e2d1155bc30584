using System;

namespace TALRITIX.eHealth.IK.VarnostnaShema
{
    /// <summary>
    /// Security scheme for the signed-in user: certificate, cookies, token expiry, roles,
    /// institution and per-permission checks. Authenticate must succeed before the Vrni* getters
    /// and IsAuthorized can return data for a user.
    /// </summary>
    public interface IVarnostnaShema
    {
        /// <summary>
        /// Pomožna metoda za preverjanje ali je trenuten uporabnik farmacevt
        /// </summary>
        bool IsFarmacevt();

        /// <summary>
        /// Pomožna metoda za preverjanje ali je trenuten uporabnik sestra administrator
        /// </summary>
        bool IsSestraAdministrator();

        /// <summary>
        /// Pomožna metoda za pridobitev vlog platforme e-RPP
        /// </summary>
        System.Collections.Generic.List<string> GetUserRoles();

        /// <summary>
        /// Razširitvena metoda za pridobitev vira certifikata
        /// </summary>
        TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata VirCertifikata { get; }

        /// <summary>
        /// Razširitvena metoda za pridobitev base64 zakodiranega certifikata
        /// </summary>
        string B64EncodedClientCert { get; }

        /// <summary>
        /// Datum poteka veljavnosti žetona trenutnega uporabnika
        /// </summary>
        DateTime TokenExpirationDate { get; }

        /// <summary>
        /// Authentikacija uporabnika na spletni storitvi
        /// </summary>
        /// <param name="b64EncodedClientCert">base64 zakodiran uporabnikov certifikat</param>
        /// <param name="pkCertificate">Certifikat v obliki PFX datoteke, se uporabi za ponovno prijavo uporabnika, če so časi prijave presežen (potrebno za prijavo medicinskih sester z OTP autorizacijo)</param>
        /// <param name="virCertifikata">Vir certifikata: Digitalno potrdilo, Pametna kartica ali Magnetna kartica</param>
        /// <param name="institucija">Instutucija z vsemi podatki</param>
        /// <param name="application">Identifikacijski podatki IK aplikacije</param>
        bool Authenticate(
            string b64EncodedClientCert,
            System.Security.Cryptography.X509Certificates.X509Certificate2 pkCertificate,
            TALRITIX.eHealth.IK.Model.Enum.S35VirCertifikata virCertifikata,
            TALRITIX.eHealth.IK.Model.EHealthBase.Institucija institucija,
            TALRITIX.eHealth.IK.Model.Application application);

        /// <summary>
        /// Preverjanje aktivnosti uporabnika
        /// </summary>
        bool Ping();

        /// <summary>
        /// Vrne uporabnikov certifikat
        /// </summary>
        System.Security.Cryptography.X509Certificates.X509Certificate2 GetClientCertificate();

        /// <summary>
        /// Vrne uporabnikov piškotek
        /// </summary>
        System.Net.CookieContainer GetCookieContainer();

        /// <summary>
        /// Pridobitev izvajalske ustanove trenutnega uporabnika
        /// </summary>
        TALRITIX.eHealth.IK.Model.EHealthBase.Institucija VrniInstitucijo();

        /// <summary>
        /// Metoda za pridobitev ID-ja BPI izvajalske institucije trenutnega uporabnika
        /// </summary>
        string VrniIdBPI();

        /// <summary>
        /// Pridobitev ID-ja trenutnega uporabnika
        /// </summary>
        string VrniId();

        /// <summary>
        /// Pridobitev VSID-ja trenutnega uporabnika
        /// </summary>
        string VrniVSId();

        /// <summary>
        /// Pridobitev imena trenutnega uporabnika
        /// </summary>
        string VrniNaziv();

        /// <summary>
        /// Odjava uporabnika iz spletnih storitev
        /// </summary>
        bool Logout();

        /// <summary>
        /// Preverjanje avtorizacije uporabnika za neko pravico
        /// </summary>
        /// <param name="permission">Ime pravice</param>
        bool IsAuthorized(string permission);

        /// <summary>
        /// Preverjanje uporabnikove avtorizacije za izbrano institucijo
        /// </summary>
        /// <param name="idBPI">BPI identifikator izbrane institucije</param>
        /// <returns>True če ima uporabnik avtorizacijo dodeljeno za izbrano institucijo, sicer false</returns>
        bool HasInstitutionAuthorization(string idBPI);

        /// <summary>
        /// Preverjanje aktivnosti SAML tokena trenutnega uporabnika
        /// </summary>
        bool IsSamlTokenValid();

        /// <summary>
        /// Pridobi sezname sporočil in zahtevkov za trenutnega uporabnika
        /// </summary>
        /// <param name="b64EncodedCertPublicKey">base64 zakodiran javni ključ uporabnikovega certifikata</param>
        /// <param name="application">Identifikacijski podatki IK aplikacije</param>
        /// <returns>Seznam sporočil</returns>
        System.Collections.Generic.List<TALRITIX.eHealth.IK.Model.VSMessage> GetUserMessages(
            string b64EncodedCertPublicKey,
            TALRITIX.eHealth.IK.Model.Application application);

        /// <summary>
        /// Metoda za odpošiljanje digitalno podpisanega odgovora na sistemsko obveščanje
        /// </summary>
        /// <param name="b64EncodedCertPublicKey">base64 zakodiran javni ključ uporabnikovega certifikata</param>
        /// <param name="message">Sporočilo/zahtevek na katerega odgovarjamo</param>
        void SubmitSignedMessage(string b64EncodedCertPublicKey, TALRITIX.eHealth.IK.Model.VSMessage message);

        /// <summary>
        /// Metoda za informiranje sistema konfiguracije o zaprtju povezave na sistemsko obveščanje
        /// </summary>
        /// <param name="b64EncodedCertPublicKey">base64 zakodiran javni ključ uporabnikovega certifikata</param>
        void CloseUserMessagesConnections(string b64EncodedCertPublicKey);
    }
}
