using System.Security;
using System.Xml;
using System.Xml.Serialization;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model;

namespace TALRITIX.eHealth.IK.Services
{
    /// <summary>
    /// SOAP header of the prescription register's services (EER): the SAML token of the user signed in to the
    /// security scheme for ERecepti, and whether a query should return the document's signature. The token is
    /// one per process, as the sign-in is; a sign-out clears it.
    /// </summary>
    [XmlRoot(Namespace = "http://www.mz.gov.si/eprescription")]
    public class SecurityToken : SecurityTokenBase
    {
        private static XmlElement samlToken;

        static SecurityToken()
        {
            VarnostnaShema.VarnostnaShema.OnAuthenticated += Authenticated;
        }

        /// <summary>
        /// The token the security scheme issued, with its signature; null before sign-in.
        /// </summary>
        [XmlAnyElement]
        public XmlElement Saml
        {
            get { return samlToken; }
            set { }
        }

        public bool ReturnSignature { get; set; }

        /// <summary>
        /// Handler of VarnostnaShema.OnAuthenticated: puts the signature value back in place of the
        /// "@SignatureValue" placeholder of the token; a sign-out (null token) clears it.
        /// </summary>
        private static void Authenticated(Application application, SecureString samlTokenSignature, string samlTokenWOSignature, string idBPI, string idBPIOrganization, string connectionGroupName)
        {
            if (application != Application.ERecepti)
            {
                return;
            }
            if (samlTokenWOSignature == null)
            {
                samlToken = null;
                return;
            }
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(samlTokenWOSignature.Replace("@SignatureValue", samlTokenSignature.ConvertFromSecureString()));
            samlToken = document.DocumentElement;
        }
    }
}
