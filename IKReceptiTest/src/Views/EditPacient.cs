/*
 * A Windows Forms dialog that edits the patient inside a PaketReceptov through data binding.
 * Initialize points the binding sources at the package and at the patient's address, serializes
 * the patient as a snapshot, and wraps the risk-group array in a list that the grid shows. The
 * text, date and check fields write into the bound patient as the user edits. OnCancel swaps the
 * snapshot back in, while OnOK writes the grid list back as an array. Initialize must run before
 * the buttons, OnOK or OnCancel are used, since the list and the snapshot are set only there.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using IKReceptiTest.Helpers;
using IKReceptiTest.Model;

namespace IKReceptiTest.Views
{
	public class EditPacient : EditBaseForm
	{
		/// <summary>
		/// Patient state taken in Initialize before any edit; OnCancel deserializes it to undo
		/// edits made through the bindings.
		/// </summary>
		private string pacientSerialized;
		/// <summary>
		/// The same list instance the grid's binding source holds, so Add and Remove on it appear
		/// after a CurrencyManager refresh, and OnOK reads the final rows from it.
		/// </summary>
		private List<RizicnaSkupinaListItem> rizicneSkupine;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.BindingSource paketReceptovBindingSource;
		private System.Windows.Forms.BindingSource naslovBindingSource;
		private System.Windows.Forms.DateTimePicker datumRojstvaDateTimePicker;
		private System.Windows.Forms.TextBox drugiIdTextBox;
		private System.Windows.Forms.TextBox emailTextBox;
		private System.Windows.Forms.TextBox eMSOTextBox;
		private System.Windows.Forms.TextBox imeTextBox;
		private System.Windows.Forms.TextBox ime2TextBox;
		private System.Windows.Forms.CheckBox novorojencekCheckBox;
		private System.Windows.Forms.TextBox podlagaZavarovanjaTextBox;
		private System.Windows.Forms.TextBox priimekTextBox;
		private System.Windows.Forms.TextBox priimek2TextBox;
		private System.Windows.Forms.TextBox pZZSifraPoliceTextBox;
		private System.Windows.Forms.TextBox pZZSifraZavarovalniceTextBox;
		private System.Windows.Forms.TextBox pZZSifraZavarovanjaTextBox;
		private System.Windows.Forms.TextBox registrskaStevilkaNosilcaZavarovanjaTextBox;
		private System.Windows.Forms.TextBox sifraDrzaveTextBox;
		private System.Windows.Forms.TextBox spolTextBox;
		private System.Windows.Forms.TextBox telefonTextBox;
		private System.Windows.Forms.TextBox zZZSIdTextBox;
		private System.Windows.Forms.TextBox hisnaStevilkaTextBox;
		private System.Windows.Forms.TextBox ulicaTextBox;
		private System.Windows.Forms.BindingSource rizicnaSkupinaListItemBindingSource;
		private System.Windows.Forms.DataGridView rizicnaSkupinaListItemDataGridView;
		private IKReceptiTest.Controls.EnumComboBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.Button riskGroupAddButton;
		private System.Windows.Forms.Button riskGroupRemoveButton;

		public EditPacient()
		{
			this.InitializeComponent();
		}

		public void Initialize(PaketReceptov paketReceptov)
		{
			this.paketReceptovBindingSource.DataSource = paketReceptov;
			// Bound to the address object itself, so these boxes keep editing this instance even
			// if Pacient is later replaced.
			this.naslovBindingSource.DataSource = paketReceptov.Pacient.Naslov;
			this.pacientSerialized = SerializationHelper.Serialize<Pacient>(paketReceptov.Pacient);
			this.rizicnaSkupinaListItemBindingSource.DataSource = this.CreateRizicnaSkupinaList(paketReceptov.Pacient.RizicneSkupine);
		}

		/// <summary>
		/// A null array gives an empty list; two groups give two items, each wrapping one group.
		/// The list is also stored in rizicneSkupine, so a second call replaces what OnOK reads.
		/// </summary>
		private List<RizicnaSkupinaListItem> CreateRizicnaSkupinaList(IEnumerable<S10RizicnaSkupina> s10RizicnaSkupina)
		{
			List<RizicnaSkupinaListItem> rizicnaSkupinaListItemList;
			if (s10RizicnaSkupina == null)
			{
				rizicnaSkupinaListItemList = new List<RizicnaSkupinaListItem>();
			}
			else
			{
				rizicnaSkupinaListItemList = new List<RizicnaSkupinaListItem>(Enumerable.Select<S10RizicnaSkupina, RizicnaSkupinaListItem>(s10RizicnaSkupina, (S10RizicnaSkupina s) => new RizicnaSkupinaListItem()
				{
					RizicnaSkupina = s
				}));
			}
			this.rizicneSkupine = rizicnaSkupinaListItemList;
			return rizicnaSkupinaListItemList;
		}

		/// <summary>
		/// Replaces the whole Pacient with the snapshot rather than reverting fields; the edited
		/// object is simply no longer referenced by the package.
		/// </summary>
		protected override void OnCancel()
		{
			((PaketReceptov)this.paketReceptovBindingSource.DataSource).Pacient = SerializationHelper.Deserialize<Pacient>(this.pacientSerialized);
		}

		/// <summary>
		/// Only risk groups need copying here; the other fields were already written by the
		/// bindings.
		/// </summary>
		protected override void OnOK()
		{
			((PaketReceptov)this.paketReceptovBindingSource.DataSource).Pacient.RizicneSkupine = this.GetRizicneSkupine(this.rizicneSkupine);
		}

		private S10RizicnaSkupina[] GetRizicneSkupine(List<RizicnaSkupinaListItem> list)
		{
			// An empty list yields null rather than an empty array, matching the null that
			// CreateRizicnaSkupinaList accepts.
			if (list.Count != 0)
			{
				return list.Select<RizicnaSkupinaListItem, S10RizicnaSkupina>((RizicnaSkupinaListItem s) => s.RizicnaSkupina).ToArray<S10RizicnaSkupina>();
			}
			else
			{
				return null;
			}
		}

		private void riskGroupAddButton_Click(object sender, EventArgs e)
		{
			// A plain List raises no change events, so Refresh is needed before the new
			// default-valued row appears.
			this.rizicneSkupine.Add(new RizicnaSkupinaListItem());
			this.rizicnaSkupinaListItemBindingSource.CurrencyManager.Refresh();
		}

		private void riskGroupRemoveButton_Click(object sender, EventArgs e)
		{
			// With several rows selected only the first is removed; with none selected nothing
			// changes.
			if (this.rizicnaSkupinaListItemDataGridView.SelectedRows.Count > 0)
			{
				RizicnaSkupinaListItem dataBoundItem = (RizicnaSkupinaListItem)this.rizicnaSkupinaListItemDataGridView.SelectedRows[0].DataBoundItem;
				this.rizicneSkupine.Remove(dataBoundItem);
				this.rizicnaSkupinaListItemBindingSource.CurrencyManager.Refresh();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.paketReceptovBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.naslovBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.datumRojstvaDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.drugiIdTextBox = new System.Windows.Forms.TextBox();
			this.emailTextBox = new System.Windows.Forms.TextBox();
			this.eMSOTextBox = new System.Windows.Forms.TextBox();
			this.imeTextBox = new System.Windows.Forms.TextBox();
			this.ime2TextBox = new System.Windows.Forms.TextBox();
			this.novorojencekCheckBox = new System.Windows.Forms.CheckBox();
			this.podlagaZavarovanjaTextBox = new System.Windows.Forms.TextBox();
			this.priimekTextBox = new System.Windows.Forms.TextBox();
			this.priimek2TextBox = new System.Windows.Forms.TextBox();
			this.pZZSifraPoliceTextBox = new System.Windows.Forms.TextBox();
			this.pZZSifraZavarovalniceTextBox = new System.Windows.Forms.TextBox();
			this.pZZSifraZavarovanjaTextBox = new System.Windows.Forms.TextBox();
			this.registrskaStevilkaNosilcaZavarovanjaTextBox = new System.Windows.Forms.TextBox();
			this.sifraDrzaveTextBox = new System.Windows.Forms.TextBox();
			this.spolTextBox = new System.Windows.Forms.TextBox();
			this.telefonTextBox = new System.Windows.Forms.TextBox();
			this.zZZSIdTextBox = new System.Windows.Forms.TextBox();
			this.hisnaStevilkaTextBox = new System.Windows.Forms.TextBox();
			this.ulicaTextBox = new System.Windows.Forms.TextBox();
			this.rizicnaSkupinaListItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.rizicnaSkupinaListItemDataGridView = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn1 = new IKReceptiTest.Controls.EnumComboBoxColumn();
			this.riskGroupAddButton = new System.Windows.Forms.Button();
			this.riskGroupRemoveButton = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label13 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label14 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label15 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label16 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label17 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label18 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label19 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label20 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label21 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.paketReceptovBindingSource).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.rizicnaSkupinaListItemBindingSource).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.rizicnaSkupinaListItemDataGridView).BeginInit();
			base.SuspendLayout();
			label.AutoSize = true;
			label.Location = new System.Drawing.Point(26, 23);
			label.Name = "datumRojstvaLabel";
			label.Size = new System.Drawing.Size(80, 13);
			label.TabIndex = 4;
			label.Text = "Datum Rojstva:";
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(26, 48);
			label2.Name = "drugiIdLabel";
			label2.Size = new System.Drawing.Size(47, 13);
			label2.TabIndex = 6;
			label2.Text = "Drugi Id:";
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(26, 74);
			label3.Name = "emailLabel";
			label3.Size = new System.Drawing.Size(35, 13);
			label3.TabIndex = 8;
			label3.Text = "Email:";
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(26, 100);
			label4.Name = "eMSOLabel";
			label4.Size = new System.Drawing.Size(41, 13);
			label4.TabIndex = 10;
			label4.Text = "EMSO:";
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(26, 126);
			label5.Name = "imeLabel";
			label5.Size = new System.Drawing.Size(27, 13);
			label5.TabIndex = 12;
			label5.Text = "Ime:";
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(26, 152);
			label6.Name = "ime2Label";
			label6.Size = new System.Drawing.Size(33, 13);
			label6.TabIndex = 14;
			label6.Text = "Ime2:";
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(26, 178);
			label7.Name = "novorojencekLabel";
			label7.Size = new System.Drawing.Size(77, 13);
			label7.TabIndex = 20;
			label7.Text = "Novorojencek:";
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(26, 206);
			label8.Name = "podlagaZavarovanjaLabel";
			label8.Size = new System.Drawing.Size(112, 13);
			label8.TabIndex = 22;
			label8.Text = "Podlaga Zavarovanja:";
			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(26, 232);
			label9.Name = "priimekLabel";
			label9.Size = new System.Drawing.Size(44, 13);
			label9.TabIndex = 24;
			label9.Text = "Priimek:";
			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(26, 258);
			label10.Name = "priimek2Label";
			label10.Size = new System.Drawing.Size(50, 13);
			label10.TabIndex = 26;
			label10.Text = "Priimek2:";
			label11.AutoSize = true;
			label11.Location = new System.Drawing.Point(26, 284);
			label11.Name = "pZZSifraPoliceLabel";
			label11.Size = new System.Drawing.Size(84, 13);
			label11.TabIndex = 28;
			label11.Text = "PZZSifra Police:";
			label12.AutoSize = true;
			label12.Location = new System.Drawing.Point(26, 310);
			label12.Name = "pZZSifraZavarovalniceLabel";
			label12.Size = new System.Drawing.Size(123, 13);
			label12.TabIndex = 30;
			label12.Text = "PZZSifra Zavarovalnice:";
			label13.AutoSize = true;
			label13.Location = new System.Drawing.Point(26, 336);
			label13.Name = "pZZSifraZavarovanjaLabel";
			label13.Size = new System.Drawing.Size(115, 13);
			label13.TabIndex = 32;
			label13.Text = "PZZSifra Zavarovanja:";
			label14.AutoSize = true;
			label14.Location = new System.Drawing.Point(26, 362);
			label14.Name = "registrskaStevilkaNosilcaZavarovanjaLabel";
			label14.Size = new System.Drawing.Size(202, 13);
			label14.TabIndex = 34;
			label14.Text = "Registrska Stevilka Nosilca Zavarovanja:";
			label15.AutoSize = true;
			label15.Location = new System.Drawing.Point(26, 388);
			label15.Name = "sifraDrzaveLabel";
			label15.Size = new System.Drawing.Size(68, 13);
			label15.TabIndex = 36;
			label15.Text = "Sifra Drzave:";
			label16.AutoSize = true;
			label16.Location = new System.Drawing.Point(26, 414);
			label16.Name = "spolLabel";
			label16.Size = new System.Drawing.Size(31, 13);
			label16.TabIndex = 38;
			label16.Text = "Spol:";
			label17.AutoSize = true;
			label17.Location = new System.Drawing.Point(26, 440);
			label17.Name = "telefonLabel";
			label17.Size = new System.Drawing.Size(46, 13);
			label17.TabIndex = 40;
			label17.Text = "Telefon:";
			label18.AutoSize = true;
			label18.Location = new System.Drawing.Point(26, 466);
			label18.Name = "zZZSIdLabel";
			label18.Size = new System.Drawing.Size(47, 13);
			label18.TabIndex = 42;
			label18.Text = "ZZZSId:";
			label19.AutoSize = true;
			label19.Location = new System.Drawing.Point(25, 494);
			label19.Name = "hisnaStevilkaLabel";
			label19.Size = new System.Drawing.Size(78, 13);
			label19.TabIndex = 44;
			label19.Text = "Hisna Stevilka:";
			label20.AutoSize = true;
			label20.Location = new System.Drawing.Point(27, 521);
			label20.Name = "ulicaLabel";
			label20.Size = new System.Drawing.Size(34, 13);
			label20.TabIndex = 46;
			label20.Text = "Ulica:";
			label21.AutoSize = true;
			label21.Location = new System.Drawing.Point(27, 556);
			label21.Name = "label1";
			label21.Size = new System.Drawing.Size(85, 13);
			label21.TabIndex = 48;
			label21.Text = "Rizične skupine:";
			this.paketReceptovBindingSource.DataSource = typeof(PaketReceptov);
			this.naslovBindingSource.DataSource = typeof(Naslov);
			this.datumRojstvaDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.paketReceptovBindingSource, "Pacient.DatumRojstva", true));
			this.datumRojstvaDateTimePicker.Location = new System.Drawing.Point(234, 19);
			this.datumRojstvaDateTimePicker.Name = "datumRojstvaDateTimePicker";
			this.datumRojstvaDateTimePicker.Size = new System.Drawing.Size(200, 20);
			this.datumRojstvaDateTimePicker.TabIndex = 5;
			this.drugiIdTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.DrugiId", true));
			this.drugiIdTextBox.Location = new System.Drawing.Point(234, 45);
			this.drugiIdTextBox.Name = "drugiIdTextBox";
			this.drugiIdTextBox.Size = new System.Drawing.Size(200, 20);
			this.drugiIdTextBox.TabIndex = 7;
			this.emailTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.Email", true));
			this.emailTextBox.Location = new System.Drawing.Point(234, 71);
			this.emailTextBox.Name = "emailTextBox";
			this.emailTextBox.Size = new System.Drawing.Size(200, 20);
			this.emailTextBox.TabIndex = 9;
			this.eMSOTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.EMSO", true));
			this.eMSOTextBox.Location = new System.Drawing.Point(234, 97);
			this.eMSOTextBox.Name = "eMSOTextBox";
			this.eMSOTextBox.Size = new System.Drawing.Size(200, 20);
			this.eMSOTextBox.TabIndex = 11;
			this.imeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.Ime", true));
			this.imeTextBox.Location = new System.Drawing.Point(234, 123);
			this.imeTextBox.Name = "imeTextBox";
			this.imeTextBox.Size = new System.Drawing.Size(200, 20);
			this.imeTextBox.TabIndex = 13;
			this.ime2TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.Ime2", true));
			this.ime2TextBox.Location = new System.Drawing.Point(234, 149);
			this.ime2TextBox.Name = "ime2TextBox";
			this.ime2TextBox.Size = new System.Drawing.Size(200, 20);
			this.ime2TextBox.TabIndex = 15;
			this.novorojencekCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.paketReceptovBindingSource, "Pacient.Novorojencek", true));
			this.novorojencekCheckBox.Location = new System.Drawing.Point(234, 173);
			this.novorojencekCheckBox.Name = "novorojencekCheckBox";
			this.novorojencekCheckBox.Size = new System.Drawing.Size(200, 24);
			this.novorojencekCheckBox.TabIndex = 21;
			this.novorojencekCheckBox.Text = "checkBox1";
			this.novorojencekCheckBox.UseVisualStyleBackColor = true;
			this.podlagaZavarovanjaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.PodlagaZavarovanja", true));
			this.podlagaZavarovanjaTextBox.Location = new System.Drawing.Point(234, 203);
			this.podlagaZavarovanjaTextBox.Name = "podlagaZavarovanjaTextBox";
			this.podlagaZavarovanjaTextBox.Size = new System.Drawing.Size(200, 20);
			this.podlagaZavarovanjaTextBox.TabIndex = 23;
			this.priimekTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.Priimek", true));
			this.priimekTextBox.Location = new System.Drawing.Point(234, 229);
			this.priimekTextBox.Name = "priimekTextBox";
			this.priimekTextBox.Size = new System.Drawing.Size(200, 20);
			this.priimekTextBox.TabIndex = 25;
			this.priimek2TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.Priimek2", true));
			this.priimek2TextBox.Location = new System.Drawing.Point(234, 255);
			this.priimek2TextBox.Name = "priimek2TextBox";
			this.priimek2TextBox.Size = new System.Drawing.Size(200, 20);
			this.priimek2TextBox.TabIndex = 27;
			this.pZZSifraPoliceTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.PZZSifraPolice", true));
			this.pZZSifraPoliceTextBox.Location = new System.Drawing.Point(234, 281);
			this.pZZSifraPoliceTextBox.Name = "pZZSifraPoliceTextBox";
			this.pZZSifraPoliceTextBox.Size = new System.Drawing.Size(200, 20);
			this.pZZSifraPoliceTextBox.TabIndex = 29;
			this.pZZSifraZavarovalniceTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.PZZSifraZavarovalnice", true));
			this.pZZSifraZavarovalniceTextBox.Location = new System.Drawing.Point(234, 307);
			this.pZZSifraZavarovalniceTextBox.Name = "pZZSifraZavarovalniceTextBox";
			this.pZZSifraZavarovalniceTextBox.Size = new System.Drawing.Size(200, 20);
			this.pZZSifraZavarovalniceTextBox.TabIndex = 31;
			this.pZZSifraZavarovanjaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.PZZSifraZavarovanja", true));
			this.pZZSifraZavarovanjaTextBox.Location = new System.Drawing.Point(234, 333);
			this.pZZSifraZavarovanjaTextBox.Name = "pZZSifraZavarovanjaTextBox";
			this.pZZSifraZavarovanjaTextBox.Size = new System.Drawing.Size(200, 20);
			this.pZZSifraZavarovanjaTextBox.TabIndex = 33;
			this.registrskaStevilkaNosilcaZavarovanjaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.RegistrskaStevilkaNosilcaZavarovanja", true));
			this.registrskaStevilkaNosilcaZavarovanjaTextBox.Location = new System.Drawing.Point(234, 359);
			this.registrskaStevilkaNosilcaZavarovanjaTextBox.Name = "registrskaStevilkaNosilcaZavarovanjaTextBox";
			this.registrskaStevilkaNosilcaZavarovanjaTextBox.Size = new System.Drawing.Size(200, 20);
			this.registrskaStevilkaNosilcaZavarovanjaTextBox.TabIndex = 35;
			this.sifraDrzaveTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.SifraDrzave", true));
			this.sifraDrzaveTextBox.Location = new System.Drawing.Point(234, 385);
			this.sifraDrzaveTextBox.Name = "sifraDrzaveTextBox";
			this.sifraDrzaveTextBox.Size = new System.Drawing.Size(200, 20);
			this.sifraDrzaveTextBox.TabIndex = 37;
			this.spolTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.Spol", true));
			this.spolTextBox.Location = new System.Drawing.Point(234, 411);
			this.spolTextBox.Name = "spolTextBox";
			this.spolTextBox.Size = new System.Drawing.Size(200, 20);
			this.spolTextBox.TabIndex = 39;
			this.telefonTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.Telefon", true));
			this.telefonTextBox.Location = new System.Drawing.Point(234, 437);
			this.telefonTextBox.Name = "telefonTextBox";
			this.telefonTextBox.Size = new System.Drawing.Size(200, 20);
			this.telefonTextBox.TabIndex = 41;
			this.zZZSIdTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Pacient.ZZZSId", true));
			this.zZZSIdTextBox.Location = new System.Drawing.Point(234, 463);
			this.zZZSIdTextBox.Name = "zZZSIdTextBox";
			this.zZZSIdTextBox.Size = new System.Drawing.Size(200, 20);
			this.zZZSIdTextBox.TabIndex = 43;
			this.hisnaStevilkaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.naslovBindingSource, "HisnaStevilka", true));
			this.hisnaStevilkaTextBox.Location = new System.Drawing.Point(234, 491);
			this.hisnaStevilkaTextBox.Name = "hisnaStevilkaTextBox";
			this.hisnaStevilkaTextBox.Size = new System.Drawing.Size(100, 20);
			this.hisnaStevilkaTextBox.TabIndex = 45;
			this.ulicaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.naslovBindingSource, "Ulica", true));
			this.ulicaTextBox.Location = new System.Drawing.Point(234, 517);
			this.ulicaTextBox.Name = "ulicaTextBox";
			this.ulicaTextBox.Size = new System.Drawing.Size(200, 20);
			this.ulicaTextBox.TabIndex = 47;
			this.rizicnaSkupinaListItemBindingSource.DataSource = typeof(RizicnaSkupinaListItem);
			this.rizicnaSkupinaListItemDataGridView.AllowUserToAddRows = false;
			this.rizicnaSkupinaListItemDataGridView.AllowUserToDeleteRows = false;
			this.rizicnaSkupinaListItemDataGridView.AutoGenerateColumns = false;
			this.rizicnaSkupinaListItemDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.rizicnaSkupinaListItemDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.dataGridViewTextBoxColumn1 });
			this.rizicnaSkupinaListItemDataGridView.DataSource = this.rizicnaSkupinaListItemBindingSource;
			this.rizicnaSkupinaListItemDataGridView.Location = new System.Drawing.Point(28, 572);
			this.rizicnaSkupinaListItemDataGridView.Name = "rizicnaSkupinaListItemDataGridView";
			this.rizicnaSkupinaListItemDataGridView.Size = new System.Drawing.Size(222, 107);
			this.rizicnaSkupinaListItemDataGridView.TabIndex = 47;
			this.dataGridViewTextBoxColumn1.DataPropertyName = "RizicnaSkupina";
			this.dataGridViewTextBoxColumn1.HeaderText = "Rizična skupina";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.dataGridViewTextBoxColumn1.Width = 160;
			this.riskGroupAddButton.Location = new System.Drawing.Point(259, 572);
			this.riskGroupAddButton.Name = "riskGroupAddButton";
			this.riskGroupAddButton.Size = new System.Drawing.Size(75, 23);
			this.riskGroupAddButton.TabIndex = 49;
			this.riskGroupAddButton.Text = "Dodaj";
			this.riskGroupAddButton.UseVisualStyleBackColor = true;
			this.riskGroupAddButton.Click += new System.EventHandler(this.riskGroupAddButton_Click);
			this.riskGroupRemoveButton.Location = new System.Drawing.Point(259, 601);
			this.riskGroupRemoveButton.Name = "riskGroupRemoveButton";
			this.riskGroupRemoveButton.Size = new System.Drawing.Size(75, 23);
			this.riskGroupRemoveButton.TabIndex = 50;
			this.riskGroupRemoveButton.Text = "Odstrani";
			this.riskGroupRemoveButton.UseVisualStyleBackColor = true;
			this.riskGroupRemoveButton.Click += new System.EventHandler(this.riskGroupRemoveButton_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(498, 723);
			base.Controls.Add(this.riskGroupRemoveButton);
			base.Controls.Add(this.riskGroupAddButton);
			base.Controls.Add(label21);
			base.Controls.Add(this.rizicnaSkupinaListItemDataGridView);
			base.Controls.Add(label19);
			base.Controls.Add(this.hisnaStevilkaTextBox);
			base.Controls.Add(label20);
			base.Controls.Add(this.ulicaTextBox);
			base.Controls.Add(label);
			base.Controls.Add(this.datumRojstvaDateTimePicker);
			base.Controls.Add(label2);
			base.Controls.Add(this.drugiIdTextBox);
			base.Controls.Add(label3);
			base.Controls.Add(this.emailTextBox);
			base.Controls.Add(label4);
			base.Controls.Add(this.eMSOTextBox);
			base.Controls.Add(label5);
			base.Controls.Add(this.imeTextBox);
			base.Controls.Add(label6);
			base.Controls.Add(this.ime2TextBox);
			base.Controls.Add(label7);
			base.Controls.Add(this.novorojencekCheckBox);
			base.Controls.Add(label8);
			base.Controls.Add(this.podlagaZavarovanjaTextBox);
			base.Controls.Add(label9);
			base.Controls.Add(this.priimekTextBox);
			base.Controls.Add(label10);
			base.Controls.Add(this.priimek2TextBox);
			base.Controls.Add(label11);
			base.Controls.Add(this.pZZSifraPoliceTextBox);
			base.Controls.Add(label12);
			base.Controls.Add(this.pZZSifraZavarovalniceTextBox);
			base.Controls.Add(label13);
			base.Controls.Add(this.pZZSifraZavarovanjaTextBox);
			base.Controls.Add(label14);
			base.Controls.Add(this.registrskaStevilkaNosilcaZavarovanjaTextBox);
			base.Controls.Add(label15);
			base.Controls.Add(this.sifraDrzaveTextBox);
			base.Controls.Add(label16);
			base.Controls.Add(this.spolTextBox);
			base.Controls.Add(label17);
			base.Controls.Add(this.telefonTextBox);
			base.Controls.Add(label18);
			base.Controls.Add(this.zZZSIdTextBox);
			base.Name = "EditPacient";
			this.Text = "Podatki o pacientu";
			base.Controls.SetChildIndex(this.zZZSIdTextBox, 0);
			base.Controls.SetChildIndex(label18, 0);
			base.Controls.SetChildIndex(this.telefonTextBox, 0);
			base.Controls.SetChildIndex(label17, 0);
			base.Controls.SetChildIndex(this.spolTextBox, 0);
			base.Controls.SetChildIndex(label16, 0);
			base.Controls.SetChildIndex(this.sifraDrzaveTextBox, 0);
			base.Controls.SetChildIndex(label15, 0);
			base.Controls.SetChildIndex(this.registrskaStevilkaNosilcaZavarovanjaTextBox, 0);
			base.Controls.SetChildIndex(label14, 0);
			base.Controls.SetChildIndex(this.pZZSifraZavarovanjaTextBox, 0);
			base.Controls.SetChildIndex(label13, 0);
			base.Controls.SetChildIndex(this.pZZSifraZavarovalniceTextBox, 0);
			base.Controls.SetChildIndex(label12, 0);
			base.Controls.SetChildIndex(this.pZZSifraPoliceTextBox, 0);
			base.Controls.SetChildIndex(label11, 0);
			base.Controls.SetChildIndex(this.priimek2TextBox, 0);
			base.Controls.SetChildIndex(label10, 0);
			base.Controls.SetChildIndex(this.priimekTextBox, 0);
			base.Controls.SetChildIndex(label9, 0);
			base.Controls.SetChildIndex(this.podlagaZavarovanjaTextBox, 0);
			base.Controls.SetChildIndex(label8, 0);
			base.Controls.SetChildIndex(this.novorojencekCheckBox, 0);
			base.Controls.SetChildIndex(label7, 0);
			base.Controls.SetChildIndex(this.ime2TextBox, 0);
			base.Controls.SetChildIndex(label6, 0);
			base.Controls.SetChildIndex(this.imeTextBox, 0);
			base.Controls.SetChildIndex(label5, 0);
			base.Controls.SetChildIndex(this.eMSOTextBox, 0);
			base.Controls.SetChildIndex(label4, 0);
			base.Controls.SetChildIndex(this.emailTextBox, 0);
			base.Controls.SetChildIndex(label3, 0);
			base.Controls.SetChildIndex(this.drugiIdTextBox, 0);
			base.Controls.SetChildIndex(label2, 0);
			base.Controls.SetChildIndex(this.datumRojstvaDateTimePicker, 0);
			base.Controls.SetChildIndex(label, 0);
			base.Controls.SetChildIndex(this.ulicaTextBox, 0);
			base.Controls.SetChildIndex(label20, 0);
			base.Controls.SetChildIndex(this.hisnaStevilkaTextBox, 0);
			base.Controls.SetChildIndex(label19, 0);
			base.Controls.SetChildIndex(this.rizicnaSkupinaListItemDataGridView, 0);
			base.Controls.SetChildIndex(label21, 0);
			base.Controls.SetChildIndex(this.riskGroupAddButton, 0);
			base.Controls.SetChildIndex(this.riskGroupRemoveButton, 0);
			((System.ComponentModel.ISupportInitialize)this.paketReceptovBindingSource).EndInit();
			((System.ComponentModel.ISupportInitialize)this.rizicnaSkupinaListItemBindingSource).EndInit();
			((System.ComponentModel.ISupportInitialize)this.rizicnaSkupinaListItemDataGridView).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
