/*
 * A WinForms dialog for viewing and editing one PodatkiPredpisa object: the type combo box and
 * three labels are bound through a single BindingSource. Initialize must run first, since it
 * supplies the object to the binding source and to the field the button handlers read. Each
 * "Spremeni..." button opens a sub-dialog for the doctor, medicine or institution, writes the
 * result back onto the stored object, and then refreshes the bindings.
 */
using System;
using System.Windows.Forms;

using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

using IKReceptiTest.Controls;
using IKReceptiTest.Helpers;

namespace IKReceptiTest.Views
{
    public class EditPodatkiPredpisa : EditBaseForm
    {
        /// <summary>
        /// Set by Initialize; the click handlers dereference it, so clicking before Initialize
        /// throws.
        /// </summary>
        private PodatkiPredpisa podatkiPredpisa;

        private System.ComponentModel.IContainer components;
        private BindingSource podatkiPredpisaBindingSource;
        private EnumComboBoxControl tipPredpisaEnumComboBoxControl;
        private Label label1;
        private Label zdravnikLabel;
        private Button zdravnikButton;
        private Button zdraviloButton;
        private Label zdraviloLabel;
        private Label label3;
        private Label label2;
        private Label label4;
        private Button button1;

        public EditPodatkiPredpisa()
        {
            InitializeComponent();
           
        }

        public void Initialize(ref PodatkiPredpisa podatkiPredpisa)
        {
            this.podatkiPredpisaBindingSource.DataSource = podatkiPredpisa;

         

            // Clearing first lets Initialize run more than once, since WinForms rejects a second
            // binding on the same Text property.
            this.zdravnikLabel.DataBindings.Clear();
            this.zdravnikLabel.DataBindings.Add("Text",
                this.podatkiPredpisaBindingSource, "Zdravnik");

            this.zdraviloLabel.DataBindings.Clear();
            this.zdraviloLabel.DataBindings.Add("Text",
                this.podatkiPredpisaBindingSource, "Zdravilo");

            this.label2.DataBindings.Clear();
            this.label2.DataBindings.Add("Text",
                this.podatkiPredpisaBindingSource, "Institucija");

      

            this.podatkiPredpisa = podatkiPredpisa;
        }

        /// <summary>
        /// The doctor is edited through a temporary PaketReceptov that carries only the current
        /// Zdravnik, because EditZdravnik is initialized from a package.
        /// </summary>
        private void zdravnikButton_Click(object sender, EventArgs e)
        {
            EditZdravnik dlg = new EditZdravnik();
            PaketReceptov paket = new PaketReceptov();
            paket.Zdravnik = podatkiPredpisa.Zdravnik;

            dlg.Initialize(paket);

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                podatkiPredpisa.Zdravnik = paket.Zdravnik;
            }

            // The property was set directly, so this makes the bound labels re-read their values.
            podatkiPredpisaBindingSource.CurrencyManager.Refresh();
        }

        private void zdraviloButton_Click(object sender, EventArgs e)
        {
            Zdravilo zdravilo = podatkiPredpisa.Zdravilo;
            // The snapshot is taken before the dialog opens, so on Cancel the property is replaced
            // with a copy of its pre-dialog state.
            var ser = SerializationHelper.Serialize(zdravilo);

            EditZdravilo dlg = new EditZdravilo();
            dlg.Initialize(ref zdravilo, podatkiPredpisa.TipPredpisa);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                podatkiPredpisa.Zdravilo = SerializationHelper.Deserialize<Zdravilo>(ser);
            podatkiPredpisaBindingSource.CurrencyManager.Refresh();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            EditInstitucija dlg = new EditInstitucija();
            PaketReceptov paket = new PaketReceptov();
            paket.Institucija = podatkiPredpisa.Institucija;

            dlg.Initialize(paket);

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {

                podatkiPredpisa.Institucija = paket.Institucija;
            }

            podatkiPredpisaBindingSource.CurrencyManager.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The binding source starts with the PodatkiPredpisa type, so bindings can be created
        /// before Initialize supplies an instance.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.podatkiPredpisaBindingSource = new BindingSource(this.components);
            this.tipPredpisaEnumComboBoxControl = new EnumComboBoxControl();
            this.label1 = new Label();
            this.zdravnikLabel = new Label();
            this.zdravnikButton = new Button();
            this.zdraviloButton = new Button();
            this.zdraviloLabel = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label4 = new Label();
            this.button1 = new Button();
            Label tipPredpisaLabel = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.podatkiPredpisaBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tipPredpisaLabel
            // 
            tipPredpisaLabel.AutoSize = true;
            tipPredpisaLabel.Location = new System.Drawing.Point(22, 43);
            tipPredpisaLabel.Name = "tipPredpisaLabel";
            tipPredpisaLabel.Size = new System.Drawing.Size(68, 13);
            tipPredpisaLabel.TabIndex = 2;
            tipPredpisaLabel.Text = "Tip predpisa:";
            // 
            // podatkiPredpisaBindingSource
            // 
            this.podatkiPredpisaBindingSource.DataSource = typeof(PodatkiPredpisa);
            // 
            // tipPredpisaEnumComboBoxControl
            // 
            this.tipPredpisaEnumComboBoxControl.DataBindings.Add(new Binding("EnumeratorProperty", this.podatkiPredpisaBindingSource, "TipPredpisa", true));
            this.tipPredpisaEnumComboBoxControl.EditingControlDataGridView = null;
            this.tipPredpisaEnumComboBoxControl.EditingControlFormattedValue = "";
            this.tipPredpisaEnumComboBoxControl.EditingControlRowIndex = 0;
            this.tipPredpisaEnumComboBoxControl.EditingControlValueChanged = false;
            this.tipPredpisaEnumComboBoxControl.EnumeratorProperty = null;
            this.tipPredpisaEnumComboBoxControl.Location = new System.Drawing.Point(103, 38);
            this.tipPredpisaEnumComboBoxControl.Margin = new Padding(0);
            this.tipPredpisaEnumComboBoxControl.Name = "tipPredpisaEnumComboBoxControl";
            this.tipPredpisaEnumComboBoxControl.SelectedIndex = new int?(-1);
            this.tipPredpisaEnumComboBoxControl.Size = new System.Drawing.Size(147, 21);
            this.tipPredpisaEnumComboBoxControl.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Zdravnik:";
            // 
            // zdravnikLabel
            // 
            this.zdravnikLabel.Location = new System.Drawing.Point(100, 78);
            this.zdravnikLabel.Name = "zdravnikLabel";
            this.zdravnikLabel.Size = new System.Drawing.Size(236, 25);
            this.zdravnikLabel.TabIndex = 6;
            // 
            // zdravnikButton
            // 
            this.zdravnikButton.Location = new System.Drawing.Point(371, 78);
            this.zdravnikButton.Name = "zdravnikButton";
            this.zdravnikButton.Size = new System.Drawing.Size(75, 23);
            this.zdravnikButton.TabIndex = 7;
            this.zdravnikButton.Text = "Spremeni...";
            this.zdravnikButton.UseVisualStyleBackColor = true;
            this.zdravnikButton.Click += new EventHandler(this.zdravnikButton_Click);
            // 
            // zdraviloButton
            // 
            this.zdraviloButton.Location = new System.Drawing.Point(371, 110);
            this.zdraviloButton.Name = "zdraviloButton";
            this.zdraviloButton.Size = new System.Drawing.Size(75, 23);
            this.zdraviloButton.TabIndex = 10;
            this.zdraviloButton.Text = "Spremeni...";
            this.zdraviloButton.UseVisualStyleBackColor = true;
            this.zdraviloButton.Click += new EventHandler(this.zdraviloButton_Click);
            // 
            // zdraviloLabel
            // 
            this.zdraviloLabel.Location = new System.Drawing.Point(100, 110);
            this.zdraviloLabel.Name = "zdraviloLabel";
            this.zdraviloLabel.Size = new System.Drawing.Size(236, 25);
            this.zdraviloLabel.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(22, 110);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Zdravilo:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(100, 147);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(236, 25);
            this.label2.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 147);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Institucija:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(371, 142);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 13;
            this.button1.Text = "Spremeni...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // EditPodatkiPredpisa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 392);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.zdraviloButton);
            this.Controls.Add(this.zdraviloLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.zdravnikButton);
            this.Controls.Add(this.zdravnikLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tipPredpisaEnumComboBoxControl);
            this.Controls.Add(tipPredpisaLabel);
            this.Name = "EditPodatkiPredpisa";
            this.Text = "Podatki o predpisu";
            this.Controls.SetChildIndex(tipPredpisaLabel, 0);
            this.Controls.SetChildIndex(this.tipPredpisaEnumComboBoxControl, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.zdravnikLabel, 0);
            this.Controls.SetChildIndex(this.zdravnikButton, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.zdraviloLabel, 0);
            this.Controls.SetChildIndex(this.zdraviloButton, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.podatkiPredpisaBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
