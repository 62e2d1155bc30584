// Stand-in for the certificate selection window of the .NET Framework (X509Certificate2UI.SelectFromCollection), which
// Mono holds only as a method that throws NotImplementedException; the library asks the user through it for the
// certificate to sign in with (Helpers/DigSigHelper.SelectCertificateGUI). CardPaths.Install() patches the call,
// under Mono only, to show this window: the call's title, its message above the given certificates (the subject's
// simple name, the issuer's, valid to) with the first one selected, "OK" (Enter) answering the selected certificate
// and "Prekliči" (Esc) none. One certificate is selected at a time, as the library asks.
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace MonoCard
{
    public sealed class CertificateSelectionForm : Form
    {
        private readonly ListView certificates = new ListView
        {
            Name = "certificatesListView",
            Dock = DockStyle.Fill,
            View = View.Details,
            FullRowSelect = true,
            MultiSelect = false,
            HideSelection = false,
        };

        public CertificateSelectionForm(X509Certificate2Collection certificates, string title, string message)
        {
            Text = title;
            ClientSize = new Size(560, 260);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            this.certificates.Columns.Add("Izdano za", 200);
            this.certificates.Columns.Add("Izdajatelj", 200);
            this.certificates.Columns.Add("Veljavno do", 120);
            foreach (var certificate in certificates)
            {
                this.certificates.Items.Add(new ListViewItem(new[]
                {
                    certificate.GetNameInfo(X509NameType.SimpleName, false),
                    certificate.GetNameInfo(X509NameType.SimpleName, true),
                    certificate.NotAfter.ToShortDateString(),
                }) { Tag = certificate });
            }
            if (this.certificates.Items.Count > 0)
            {
                this.certificates.Items[0].Selected = true;
            }
            var ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "cancelButton", Text = "Prekliči", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // Docked in reverse order of adding: the buttons below, the message above, the list in what is left.
            Controls.Add(this.certificates);
            Controls.Add(new Label { Text = message, Dock = DockStyle.Top, AutoSize = false, Height = 32, Padding = new Padding(4) });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ActiveControl = this.certificates;
        }

        /// <summary>The selected certificate, or none when the window was cancelled or nothing is selected.</summary>
        public X509Certificate2Collection Selection()
        {
            var selection = new X509Certificate2Collection();
            if (DialogResult == DialogResult.OK && certificates.SelectedItems.Count == 1)
            {
                selection.Add((X509Certificate2)certificates.SelectedItems[0].Tag);
            }
            return selection;
        }

        /// <summary>Prefix of X509Certificate2UI.SelectFromCollection(certificates, title, message, selectionFlag, hwndParent).</summary>
        internal static bool SelectFromCollection(X509Certificate2Collection certificates, string title, string message,
            ref X509Certificate2Collection __result)
        {
            using (var form = new CertificateSelectionForm(certificates, title, message))
            {
                form.ShowDialog();
                __result = form.Selection();
            }
            return false;
        }
    }
}
