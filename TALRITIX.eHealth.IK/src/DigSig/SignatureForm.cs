using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;

namespace TALRITIX.eHealth.IK.DigSig
{
    /// <summary>
    /// Forma za prikaz dokumenta pred podpisom (OK podpiše) in za prikaz podpisanega dokumenta.
    /// </summary>
    public partial class SignatureForm : Form
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public SignatureForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prikaz dokumenta za podpis s potrdilom, s katerim bo podpisan. Preklic je na voljo, kadar ga dovoli
        /// konfiguracija (OmogociPreklicPodpisa).
        /// </summary>
        public void Initialize(string html, X509Certificate2 certificate, Model.Application application)
        {
            this.Text = "Podpis dokumenta - " + GetApplicationName(application);
            this.webBrowser.DocumentText = html;
            this.labelCertificate.Text = "Podpisnik: " + certificate.GetNameInfo(X509NameType.SimpleName, false)
                + "\r\nIzdajatelj: " + certificate.GetNameInfo(X509NameType.SimpleName, true)
                + "\r\nVeljavnost: " + certificate.NotBefore.ToShortDateString() + " - " + certificate.NotAfter.ToShortDateString();
            this.buttonSign.Text = "&Podpiši";
            bool cancelAllowed = IKConfig.Konfiguracija.KonfiguracijaRecepti.OmogociPreklicPodpisa;
            this.buttonCancel.Visible = cancelAllowed;
            this.ControlBox = cancelAllowed;
        }

        /// <summary>
        /// Prikaz podpisanega dokumenta s potrdilom podpisnika.
        /// </summary>
        public void Initialize(string dokument, string podpis, string html, Model.Application application)
        {
            Initialize(html, DigSigHelper.GetCertificateFromSignature(podpis), application);
            this.Text = "Podpisan dokument - " + GetApplicationName(application);
            this.buttonSign.Text = "&Zapri";
            this.buttonCancel.Visible = false;
            this.ControlBox = true;
        }

        private static string GetApplicationName(Model.Application application)
        {
            if (application == Model.Application.ERecepti)
                return "eRecepti";
            if (application == Model.Application.ENarocanje)
                return "eNaročanje";
            return "eZdravje";
        }
    }
}
