using System.Windows.Forms;

namespace TALRITIX.eHealth.IK.VarnostnaShema
{
    /// <summary>
    /// Forma za prikaz uporabniških sporočil.
    /// </summary>
    public partial class UserMessageForm : Form
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public UserMessageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Inicializira prikaz sporočila.
        /// </summary>
        /// <param name="document">Dokument HTML, ki je prikazan na obrazcu.</param>
        public void Initialize(string document)
        {
            // The string is rendered as HTML in the embedded browser, so its markup and scripts
            // are interpreted rather than shown as text.
            this.webBrowser.DocumentText = document;
        }
    }
}
