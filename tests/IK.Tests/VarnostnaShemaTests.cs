/*
 * Exercises VarnostnaShema sign-in with a store certificate, the identity and roles read back
 * afterwards, sign-out, Ping and user messages, all after StandInFixture.Configure. xUnit builds a
 * new instance for each test, so the constructor reconfigures before every test.
 * PingAnswersWhileTheServerRuns points ConfigCommon at an unreachable URL and restores it in
 * finally. SignIn returns an ERecepti instance whose Authenticate call has already returned true.
 */
using System;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using Xunit;
using Application = TALRITIX.eHealth.IK.Model.Application;
using Forms = System.Windows.Forms;
using VS = TALRITIX.eHealth.IK.VarnostnaShema;

namespace IK.Tests
{
    [Collection("StandIn")]
    public class VarnostnaShemaTests
    {
        private readonly StandInFixture standIn;

        public VarnostnaShemaTests(StandInFixture standIn)
        {
            this.standIn = standIn;
            standIn.Configure();
        }

        /// <summary>
        /// Base64 of the raw bytes of the certificate with this common name. The default is the
        /// name VrniNaziv reports after sign-in.
        /// </summary>
        private static string B64(string commonName = "IK Testni Zdravnik") => Convert.ToBase64String(StandInFixture.UserCertificate(commonName).RawData);

        /// <summary>
        /// IdBPI 10001 is the default institution. InstitutionWithoutRolesIsRefused passes 99999 to
        /// get a refusal.
        /// </summary>
        private static VS.VarnostnaShema SignIn(string idBPI = "10001")
        {
            var varnostnaShema = new VS.VarnostnaShema(Application.ERecepti);
            Assert.True(varnostnaShema.Authenticate(B64(), null, S35VirCertifikata.WindowsStore, new Institucija { IdBPI = idBPI }, Application.ERecepti));
            return varnostnaShema;
        }

        [Fact]
        public void SignInWithStoreCertificateGivesUserRolesAndToken()
        {
            string saml = null, signatureValue = null, organization = null;
            VS.VarnostnaShema.Authenticated handler = (app, signature, samlWithoutSignature, idBPI, idBPIOrganization, group) =>
            {
                saml = samlWithoutSignature;
                // The signature arrives as a SecureString and is turned into text only to check
                // that it is not empty.
                signatureValue = TALRITIX.eHealth.IK.Helpers.SecureStringHelper.ConvertFromSecureString(signature);
                organization = idBPIOrganization;
            };
            // OnAuthenticated is static, so the handler is removed in finally to stop it firing in
            // later sign-ins.
            VS.VarnostnaShema.OnAuthenticated += handler;
            try
            {
                var varnostnaShema = SignIn();

                Assert.Equal("21001", varnostnaShema.VrniIdBPI());
                Assert.Equal("0001234", varnostnaShema.VrniId());
                Assert.Equal("IK Testni Zdravnik", varnostnaShema.VrniNaziv());
                // Roles are compared as an exact sequence, so their order matters.
                Assert.Equal(new[] { "ODDAJA_RECEPTA", "ISKANJE_RECEPTA", "PREVERJANJE_INTERAKCIJ", "RAZVELJAVITEV_RECEPTA", "ZAVRNITEV_RECEPTA", "IZDAJANJE_ZDRAVILA", "RAZVELJAVITEV_IZDAJE" }, varnostnaShema.GetUserRoles());
                // The 58 to 61 minute window places the expiry about an hour ahead and allows for
                // the time the sign-in took.
                Assert.InRange(varnostnaShema.TokenExpirationDate, DateTime.Now.AddMinutes(58), DateTime.Now.AddMinutes(61));
                Assert.True(varnostnaShema.IsSamlTokenValid());
                Assert.True(varnostnaShema.IsAuthorized(VS.VSPraviceEnum.ODDAJA_RECEPTA.ToString()));
                Assert.False(varnostnaShema.IsAuthorized(VS.VSPraviceEnum.SESTRA_ADMINISTRATOR_ZDRAVSTVENE_USTANOVE.ToString()));
                Assert.True(varnostnaShema.IsFarmacevt());
                // Besides the signed-in 10001, institution 10002 is authorised and 10003 is not.
                Assert.True(varnostnaShema.HasInstitutionAuthorization("10002"));
                Assert.False(varnostnaShema.HasInstitutionAuthorization("10003"));
                var certificate = varnostnaShema.GetClientCertificate();
                Assert.True(certificate.HasPrivateKey);
                Assert.Equal(StandInFixture.UserCertificate().Thumbprint, certificate.Thumbprint);
                // Subscribers get the assertion with a placeholder and the signature value apart.
                Assert.Equal("10001", organization);
                Assert.Contains("@SignatureValue", saml);
                Assert.False(string.IsNullOrEmpty(signatureValue));
            }
            finally
            {
                VS.VarnostnaShema.OnAuthenticated -= handler;
            }
        }

        [Fact]
        public void InstitutionWithoutRolesIsRefused()
        {
            var e = Assert.Throws<SplosnaIzjema>(() => SignIn("99999"));

            Assert.Equal("InstitutionNotAuthorized", e.Code);
        }

        [Fact]
        public void LogoutForgetsUser()
        {
            var varnostnaShema = SignIn();

            // After Logout, every query here sees no user, and GetClientCertificate throws with
            // code UserNotLoggedIn.
            Assert.True(varnostnaShema.Logout());

            Assert.Null(varnostnaShema.VrniIdBPI());
            Assert.False(varnostnaShema.IsSamlTokenValid());
            Assert.False(varnostnaShema.IsAuthorized(VS.VSPraviceEnum.ODDAJA_RECEPTA.ToString()));
            Assert.Equal("UserNotLoggedIn", Assert.Throws<SplosnaIzjema>(() => varnostnaShema.GetClientCertificate()).Code);
        }

        [Fact]
        public void PingAnswersWhileTheServerRuns()
        {
            var varnostnaShema = new VS.VarnostnaShema(Application.ERecepti);
            Assert.True(varnostnaShema.Ping());

            // Port 1 on localhost refuses the connection, and Ping reports that as a WebException
            // rather than false.
            ConfigCommon.Konfiguriraj("<Konfiguracija><UrlVarnostnaShema>https://localhost:1/VS.webservices/services/PicketLinkSTS</UrlVarnostnaShema></Konfiguracija>");
            try
            {
                Assert.Throws<WebException>(() => varnostnaShema.Ping());
            }
            finally
            {
                // ConfigCommon is configured through a static call, so the fixture's setup is
                // restored even when the assertion fails.
                standIn.Configure();
            }
        }
    
        /// <summary>Presses "Nadaljuj" on the message form as soon as it is shown.</summary>
        private static Forms.Timer ConfirmMessageForms() =>
            StandInFixture.OnDialog<VS.UserMessageForm>(form => ((Forms.Button)form.Controls.Find("buttonConfirm", true)[0]).PerformClick());

        [Fact]
        public void UserMessagesAreShownAndAcknowledgedWithSignature()
        {
            var varnostnaShema = new VS.VarnostnaShema(Application.ERecepti);
            var b64 = B64("IK Testna Zdravnica");
            var messages = varnostnaShema.GetUserMessages(b64, Application.ERecepti);
            // Two messages, 101 and 102, are pending for this second certificate name.
            Assert.Equal(new long[] { 101, 102 }, messages.Select(m => m.Id));
            Assert.Contains("Izjava o uporabi", messages[0].HTML);

            using (ConfirmMessageForms())
            {
                // Process runs for every message while the confirming handler is registered.
                messages.ForEach(m => m.Process(b64, null, Application.ERecepti));
            }
            Assert.All(messages, m => Assert.True(m.Processed));
            // Only the first message ends up with a Signature. Message 102 is acknowledged without
            // one.
            Assert.Null(messages[1].Signature);

            // A signature over other text is refused; the message's own signature is accepted.
            var forged = new VSMessage { Id = 101, Signature = messages[0].Signature.Replace("Izjava", "Izjave") };
            // ThrowsAny also accepts types derived from SoapException.
            Assert.ThrowsAny<SoapException>(() => varnostnaShema.SubmitSignedMessage(b64, forged));
            varnostnaShema.SubmitSignedMessage(b64, messages[0]);
            varnostnaShema.CloseUserMessagesConnections(b64);

            // After 101 is submitted and its connections closed, only 102 remains pending.
            Assert.Equal(102, Assert.Single(varnostnaShema.GetUserMessages(b64, Application.ERecepti)).Id);
        }
    }
}
