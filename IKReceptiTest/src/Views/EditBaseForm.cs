/*
 * Provides a dialog base with a bottom panel holding Cancel and OK buttons. Each click calls a
 * virtual hook that does nothing here, for derived forms to override. The buttons' DialogResult
 * closes a modal dialog after the click handler returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IKReceptiTest.Views
{
    public class EditBaseForm : Form
    {
        private IContainer components;
        private Panel bottomPanel;
        private Button buttonCancel;
        private Button buttonOK;

        public EditBaseForm()
        {
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// An override can set DialogResult to None to keep a modal dialog open.
        /// </summary>
        protected virtual void OnCancel()
        {
           
        }

        protected virtual void OnOK()
        {
            
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            OnOK();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bottomPanel = new Panel();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.buttonCancel);
            this.bottomPanel.Controls.Add(this.buttonOK);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new Point(0, 353);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new Size(496, 39);
            this.bottomPanel.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Top;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(284, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(94, 25);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Prekliči";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Top;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(384, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(100, 25);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Potrdi";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // EditBaseForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(496, 392);
            this.Controls.Add(this.bottomPanel);
            this.Name = "EditBaseForm";
            this.Text = "EditBaseForm";
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
