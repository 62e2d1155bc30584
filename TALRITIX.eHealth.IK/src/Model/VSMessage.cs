/*
 * Shows a security-scheme message to the user in a modal form and, once the user accepts it, signs
 * it through DigSigHelper when signing is required. Process must be called for Processed to become
 * true. A cancelled dialog leaves Processed false and Signature unchanged, and SetNonProcessed
 * resets the flag.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Linq;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.VarnostnaShema;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Sporočilo (obvestilo) varnostne sheme za uporabnika.
    /// </summary>
    public class VSMessage
    {
        public long Id { get; set; }

        public bool RequireSignature { get; set; }

        public DateTime ValidFrom { get; set; }

        public bool ValidFromSpecified { get; set; }

        public DateTime ValidTo { get; set; }

        public bool ValidToSpecified { get; set; }

        /// <summary>
        /// Besedilo sporočila (HTML).
        /// </summary>
        public string HTML { get; set; }

        /// <summary>
        /// Podpis sporočila (XML digitalni podpis), kadar ga sporočilo zahteva.
        /// </summary>
        public string Signature { get; set; }

        public bool Required { get; set; }

        public bool RequiredSpecified { get; set; }

        public bool Processed { get; private set; }

        /// <summary>
        /// Prikaže sporočilo; ko ga uporabnik potrdi, ga podpiše (kadar sporočilo zahteva podpis) in označi kot obdelano.
        /// </summary>
        public void Process(string b64EncodedCertPublicKey, X509Certificate2 pkCertificate, Application application)
        {
            using (var form = new UserMessageForm())
            {
                form.Initialize(HTML);
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            if (RequireSignature)
            {
                // A certificate passed in is used first; only when pkCertificate is null is one
                // looked up from the base64 public key. A null result throws SplosnaIzjema after
                // the user has already accepted, which leaves Processed false.
                X509Certificate2 certificate = pkCertificate ?? DigSigHelper.FindCertificate(b64EncodedCertPublicKey);
                if (certificate == null)
                {
                    throw new SplosnaIzjema("Digitalno potrdilo za podpis sporočila ni nameščeno.");
                }
                // The signed content is an announcement element with the message Id as an
                // attribute and the HTML as escaped text, so the signature covers both the
                // identifier and the text.
                Signature = DigSigHelper.PerformEnvelopingSignature(certificate, new XElement("announcement", new XAttribute("id", Id), HTML).ToString());
            }

            Processed = true;
        }

        public void SetNonProcessed()
        {
            Processed = false;
        }
    }
}
