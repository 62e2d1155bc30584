namespace TALRITIX.eHealth.IK.DigSig
{
    partial class SignatureForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.labelCertificate = new System.Windows.Forms.Label();
            this.buttonSign = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.TabIndex = 0;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.labelCertificate);
            this.buttonsPanel.Controls.Add(this.buttonSign);
            this.buttonsPanel.Controls.Add(this.buttonCancel);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(695, 56);
            this.buttonsPanel.TabIndex = 1;
            // 
            // labelCertificate
            // 
            this.labelCertificate.Location = new System.Drawing.Point(8, 4);
            this.labelCertificate.Name = "labelCertificate";
            this.labelCertificate.Size = new System.Drawing.Size(460, 48);
            this.labelCertificate.TabIndex = 0;
            // 
            // buttonSign
            // 
            this.buttonSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSign.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSign.Location = new System.Drawing.Point(477, 16);
            this.buttonSign.Name = "buttonSign";
            this.buttonSign.Size = new System.Drawing.Size(100, 25);
            this.buttonSign.TabIndex = 1;
            this.buttonSign.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(583, 16);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "P&rekliči";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SignatureForm
            // 
            this.AcceptButton = this.buttonSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(695, 560);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.buttonsPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignatureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Label labelCertificate;
        private System.Windows.Forms.Button buttonSign;
        private System.Windows.Forms.Button buttonCancel;
    }
}
