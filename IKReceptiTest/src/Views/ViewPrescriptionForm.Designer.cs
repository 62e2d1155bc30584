using System.ComponentModel;
using System.Windows.Forms;

namespace IKReceptiTest.Views
{
    partial class ViewPrescriptionForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonShowTransformation = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.predpisanoZdraviloBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelMain = new System.Windows.Forms.Panel();
            this.datumVeljavnostiDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.ucinkovineDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ucinkovineBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.zdraviloBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.nazivTextBox = new System.Windows.Forms.TextBox();
            this.recepturaTextBox = new System.Windows.Forms.TextBox();
            this.sifraTextBox = new System.Windows.Forms.TextBox();
            this.labelZdravilo = new System.Windows.Forms.Label();
            this.farmacevtskaOblikaTextBox = new System.Windows.Forms.TextBox();
            this.kratkoPoimenovanjeZdravilaTextBox = new System.Windows.Forms.TextBox();
            this.nacionalnaSifraTextBox = new System.Windows.Forms.TextBox();
            this.poimenovanjeZdravilaTextBox = new System.Windows.Forms.TextBox();
            this.statusTextBox = new System.Windows.Forms.TextBox();
            this.steviloPreostalihPonovitevTextBox = new System.Windows.Forms.TextBox();
            this.frekvencaTextBox = new System.Windows.Forms.TextBox();
            this.idTextBox = new System.Windows.Forms.TextBox();
            this.idPaketaReceptovTextBox = new System.Windows.Forms.TextBox();
            this.interakcijePreverjeneCheckBox = new System.Windows.Forms.CheckBox();
            this.lokalniIdTextBox = new System.Windows.Forms.TextBox();
            this.nacinDoplacilaTextBox = new System.Windows.Forms.TextBox();
            this.navodiloFarmacevtuTextBox = new System.Windows.Forms.TextBox();
            this.navodiloPacientuTextBox = new System.Windows.Forms.TextBox();
            this.nazivPotiUporabeTextBox = new System.Windows.Forms.TextBox();
            this.neZamenjujCheckBox = new System.Windows.Forms.CheckBox();
            this.nujnoCheckBox = new System.Windows.Forms.CheckBox();
            this.placnikTextBox = new System.Windows.Forms.TextBox();
            this.predpisanaEnotaMereTextBox = new System.Windows.Forms.TextBox();
            this.predpisanaKolicinaZdravilaTextBox = new System.Windows.Forms.TextBox();
            this.prekoracitevOdmerkaCheckBox = new System.Windows.Forms.CheckBox();
            this.razlogObravnaveTextBox = new System.Windows.Forms.TextBox();
            this.steviloOsnovnihEnotTextBox = new System.Windows.Forms.TextBox();
            this.steviloPredpisanihPonovitevTextBox = new System.Windows.Forms.TextBox();
            this.tipKolicineZdravilaTextBox = new System.Windows.Forms.TextBox();
            this.tipPredpisaTextBox = new System.Windows.Forms.TextBox();
            this.tipReceptaTextBox = new System.Windows.Forms.TextBox();
            this.tipTerapijeTextBox = new System.Windows.Forms.TextBox();
            this.vRokeZdravnikuCheckBox = new System.Windows.Forms.CheckBox();
            this.vrstaListineTextBox = new System.Windows.Forms.TextBox();
            this.vrstaReceptaTextBox = new System.Windows.Forms.TextBox();
            this.razlogRazveljavitveTextBox = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Label datumVeljavnostiLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label frekvencaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label idLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label idPaketaReceptovLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label interakcijePreverjeneLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lokalniIdLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nacinDoplacilaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label navodiloFarmacevtuLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label navodiloPacientuLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nazivPotiUporabeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label neZamenjujLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nujnoLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label placnikLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label predpisanaEnotaMereLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label predpisanaKolicinaZdravilaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label prekoracitevOdmerkaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label razlogObravnaveLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label steviloOsnovnihEnotLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label steviloPredpisanihPonovitevLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label tipKolicineZdravilaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label tipPredpisaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label tipReceptaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label tipTerapijeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label vRokeZdravnikuLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label vrstaListineLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label vrstaReceptaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label statusLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label steviloPreostalihPonovitevLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label farmacevtskaOblikaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label kratkoPoimenovanjeZdravilaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nacionalnaSifraLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label poimenovanjeZdravilaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nazivLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recepturaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label sifraLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label razlogRazveljavitveLabel = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.predpisanoZdraviloBindingSource)).BeginInit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zdraviloBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // datumVeljavnostiLabel
            // 
            datumVeljavnostiLabel.AutoSize = true;
            datumVeljavnostiLabel.Location = new System.Drawing.Point(14, 23);
            datumVeljavnostiLabel.Name = "datumVeljavnostiLabel";
            datumVeljavnostiLabel.Size = new System.Drawing.Size(95, 13);
            datumVeljavnostiLabel.TabIndex = 0;
            datumVeljavnostiLabel.Text = "Datum Veljavnosti:";
            // 
            // frekvencaLabel
            // 
            frekvencaLabel.AutoSize = true;
            frekvencaLabel.Location = new System.Drawing.Point(14, 48);
            frekvencaLabel.Name = "frekvencaLabel";
            frekvencaLabel.Size = new System.Drawing.Size(61, 13);
            frekvencaLabel.TabIndex = 2;
            frekvencaLabel.Text = "Frekvenca:";
            // 
            // idLabel
            // 
            idLabel.AutoSize = true;
            idLabel.Location = new System.Drawing.Point(14, 74);
            idLabel.Name = "idLabel";
            idLabel.Size = new System.Drawing.Size(19, 13);
            idLabel.TabIndex = 4;
            idLabel.Text = "Id:";
            // 
            // idPaketaReceptovLabel
            // 
            idPaketaReceptovLabel.AutoSize = true;
            idPaketaReceptovLabel.Location = new System.Drawing.Point(14, 100);
            idPaketaReceptovLabel.Name = "idPaketaReceptovLabel";
            idPaketaReceptovLabel.Size = new System.Drawing.Size(106, 13);
            idPaketaReceptovLabel.TabIndex = 6;
            idPaketaReceptovLabel.Text = "Id Paketa Receptov:";
            // 
            // interakcijePreverjeneLabel
            // 
            interakcijePreverjeneLabel.AutoSize = true;
            interakcijePreverjeneLabel.Location = new System.Drawing.Point(14, 128);
            interakcijePreverjeneLabel.Name = "interakcijePreverjeneLabel";
            interakcijePreverjeneLabel.Size = new System.Drawing.Size(113, 13);
            interakcijePreverjeneLabel.TabIndex = 8;
            interakcijePreverjeneLabel.Text = "Interakcije Preverjene:";
            // 
            // lokalniIdLabel
            // 
            lokalniIdLabel.AutoSize = true;
            lokalniIdLabel.Location = new System.Drawing.Point(14, 156);
            lokalniIdLabel.Name = "lokalniIdLabel";
            lokalniIdLabel.Size = new System.Drawing.Size(56, 13);
            lokalniIdLabel.TabIndex = 10;
            lokalniIdLabel.Text = "Lokalni Id:";
            // 
            // nacinDoplacilaLabel
            // 
            nacinDoplacilaLabel.AutoSize = true;
            nacinDoplacilaLabel.Location = new System.Drawing.Point(14, 182);
            nacinDoplacilaLabel.Name = "nacinDoplacilaLabel";
            nacinDoplacilaLabel.Size = new System.Drawing.Size(85, 13);
            nacinDoplacilaLabel.TabIndex = 12;
            nacinDoplacilaLabel.Text = "Nacin Doplacila:";
            // 
            // navodiloFarmacevtuLabel
            // 
            navodiloFarmacevtuLabel.AutoSize = true;
            navodiloFarmacevtuLabel.Location = new System.Drawing.Point(14, 208);
            navodiloFarmacevtuLabel.Name = "navodiloFarmacevtuLabel";
            navodiloFarmacevtuLabel.Size = new System.Drawing.Size(111, 13);
            navodiloFarmacevtuLabel.TabIndex = 14;
            navodiloFarmacevtuLabel.Text = "Navodilo Farmacevtu:";
            // 
            // navodiloPacientuLabel
            // 
            navodiloPacientuLabel.AutoSize = true;
            navodiloPacientuLabel.Location = new System.Drawing.Point(14, 234);
            navodiloPacientuLabel.Name = "navodiloPacientuLabel";
            navodiloPacientuLabel.Size = new System.Drawing.Size(97, 13);
            navodiloPacientuLabel.TabIndex = 16;
            navodiloPacientuLabel.Text = "Navodilo Pacientu:";
            // 
            // nazivPotiUporabeLabel
            // 
            nazivPotiUporabeLabel.AutoSize = true;
            nazivPotiUporabeLabel.Location = new System.Drawing.Point(14, 260);
            nazivPotiUporabeLabel.Name = "nazivPotiUporabeLabel";
            nazivPotiUporabeLabel.Size = new System.Drawing.Size(102, 13);
            nazivPotiUporabeLabel.TabIndex = 18;
            nazivPotiUporabeLabel.Text = "Naziv Poti Uporabe:";
            // 
            // neZamenjujLabel
            // 
            neZamenjujLabel.AutoSize = true;
            neZamenjujLabel.Location = new System.Drawing.Point(14, 288);
            neZamenjujLabel.Name = "neZamenjujLabel";
            neZamenjujLabel.Size = new System.Drawing.Size(70, 13);
            neZamenjujLabel.TabIndex = 20;
            neZamenjujLabel.Text = "Ne Zamenjuj:";
            // 
            // nujnoLabel
            // 
            nujnoLabel.AutoSize = true;
            nujnoLabel.Location = new System.Drawing.Point(14, 318);
            nujnoLabel.Name = "nujnoLabel";
            nujnoLabel.Size = new System.Drawing.Size(38, 13);
            nujnoLabel.TabIndex = 22;
            nujnoLabel.Text = "Nujno:";
            // 
            // placnikLabel
            // 
            placnikLabel.AutoSize = true;
            placnikLabel.Location = new System.Drawing.Point(14, 346);
            placnikLabel.Name = "placnikLabel";
            placnikLabel.Size = new System.Drawing.Size(45, 13);
            placnikLabel.TabIndex = 24;
            placnikLabel.Text = "Placnik:";
            // 
            // predpisanaEnotaMereLabel
            // 
            predpisanaEnotaMereLabel.AutoSize = true;
            predpisanaEnotaMereLabel.Location = new System.Drawing.Point(14, 372);
            predpisanaEnotaMereLabel.Name = "predpisanaEnotaMereLabel";
            predpisanaEnotaMereLabel.Size = new System.Drawing.Size(121, 13);
            predpisanaEnotaMereLabel.TabIndex = 26;
            predpisanaEnotaMereLabel.Text = "Predpisana Enota Mere:";
            // 
            // predpisanaKolicinaZdravilaLabel
            // 
            predpisanaKolicinaZdravilaLabel.AutoSize = true;
            predpisanaKolicinaZdravilaLabel.Location = new System.Drawing.Point(14, 398);
            predpisanaKolicinaZdravilaLabel.Name = "predpisanaKolicinaZdravilaLabel";
            predpisanaKolicinaZdravilaLabel.Size = new System.Drawing.Size(144, 13);
            predpisanaKolicinaZdravilaLabel.TabIndex = 28;
            predpisanaKolicinaZdravilaLabel.Text = "Predpisana Kolicina Zdravila:";
            // 
            // prekoracitevOdmerkaLabel
            // 
            prekoracitevOdmerkaLabel.AutoSize = true;
            prekoracitevOdmerkaLabel.Location = new System.Drawing.Point(14, 426);
            prekoracitevOdmerkaLabel.Name = "prekoracitevOdmerkaLabel";
            prekoracitevOdmerkaLabel.Size = new System.Drawing.Size(116, 13);
            prekoracitevOdmerkaLabel.TabIndex = 30;
            prekoracitevOdmerkaLabel.Text = "Prekoracitev Odmerka:";
            // 
            // razlogObravnaveLabel
            // 
            razlogObravnaveLabel.AutoSize = true;
            razlogObravnaveLabel.Location = new System.Drawing.Point(14, 454);
            razlogObravnaveLabel.Name = "razlogObravnaveLabel";
            razlogObravnaveLabel.Size = new System.Drawing.Size(99, 13);
            razlogObravnaveLabel.TabIndex = 32;
            razlogObravnaveLabel.Text = "Razlog Obravnave:";
            // 
            // steviloOsnovnihEnotLabel
            // 
            steviloOsnovnihEnotLabel.AutoSize = true;
            steviloOsnovnihEnotLabel.Location = new System.Drawing.Point(14, 480);
            steviloOsnovnihEnotLabel.Name = "steviloOsnovnihEnotLabel";
            steviloOsnovnihEnotLabel.Size = new System.Drawing.Size(115, 13);
            steviloOsnovnihEnotLabel.TabIndex = 34;
            steviloOsnovnihEnotLabel.Text = "Stevilo Osnovnih Enot:";
            // 
            // steviloPredpisanihPonovitevLabel
            // 
            steviloPredpisanihPonovitevLabel.AutoSize = true;
            steviloPredpisanihPonovitevLabel.Location = new System.Drawing.Point(14, 506);
            steviloPredpisanihPonovitevLabel.Name = "steviloPredpisanihPonovitevLabel";
            steviloPredpisanihPonovitevLabel.Size = new System.Drawing.Size(151, 13);
            steviloPredpisanihPonovitevLabel.TabIndex = 36;
            steviloPredpisanihPonovitevLabel.Text = "Stevilo Predpisanih Ponovitev:";
            // 
            // tipKolicineZdravilaLabel
            // 
            tipKolicineZdravilaLabel.AutoSize = true;
            tipKolicineZdravilaLabel.Location = new System.Drawing.Point(14, 532);
            tipKolicineZdravilaLabel.Name = "tipKolicineZdravilaLabel";
            tipKolicineZdravilaLabel.Size = new System.Drawing.Size(106, 13);
            tipKolicineZdravilaLabel.TabIndex = 38;
            tipKolicineZdravilaLabel.Text = "Tip Kolicine Zdravila:";
            // 
            // tipPredpisaLabel
            // 
            tipPredpisaLabel.AutoSize = true;
            tipPredpisaLabel.Location = new System.Drawing.Point(14, 558);
            tipPredpisaLabel.Name = "tipPredpisaLabel";
            tipPredpisaLabel.Size = new System.Drawing.Size(69, 13);
            tipPredpisaLabel.TabIndex = 40;
            tipPredpisaLabel.Text = "Tip Predpisa:";
            // 
            // tipReceptaLabel
            // 
            tipReceptaLabel.AutoSize = true;
            tipReceptaLabel.Location = new System.Drawing.Point(14, 584);
            tipReceptaLabel.Name = "tipReceptaLabel";
            tipReceptaLabel.Size = new System.Drawing.Size(69, 13);
            tipReceptaLabel.TabIndex = 42;
            tipReceptaLabel.Text = "Tip Recepta:";
            // 
            // tipTerapijeLabel
            // 
            tipTerapijeLabel.AutoSize = true;
            tipTerapijeLabel.Location = new System.Drawing.Point(14, 610);
            tipTerapijeLabel.Name = "tipTerapijeLabel";
            tipTerapijeLabel.Size = new System.Drawing.Size(66, 13);
            tipTerapijeLabel.TabIndex = 44;
            tipTerapijeLabel.Text = "Tip Terapije:";
            // 
            // vRokeZdravnikuLabel
            // 
            vRokeZdravnikuLabel.AutoSize = true;
            vRokeZdravnikuLabel.Location = new System.Drawing.Point(14, 638);
            vRokeZdravnikuLabel.Name = "vRokeZdravnikuLabel";
            vRokeZdravnikuLabel.Size = new System.Drawing.Size(94, 13);
            vRokeZdravnikuLabel.TabIndex = 46;
            vRokeZdravnikuLabel.Text = "VRoke Zdravniku:";
            // 
            // vrstaListineLabel
            // 
            vrstaListineLabel.AutoSize = true;
            vrstaListineLabel.Location = new System.Drawing.Point(14, 666);
            vrstaListineLabel.Name = "vrstaListineLabel";
            vrstaListineLabel.Size = new System.Drawing.Size(67, 13);
            vrstaListineLabel.TabIndex = 48;
            vrstaListineLabel.Text = "Vrsta Listine:";
            // 
            // vrstaReceptaLabel
            // 
            vrstaReceptaLabel.AutoSize = true;
            vrstaReceptaLabel.Location = new System.Drawing.Point(14, 692);
            vrstaReceptaLabel.Name = "vrstaReceptaLabel";
            vrstaReceptaLabel.Size = new System.Drawing.Size(78, 13);
            vrstaReceptaLabel.TabIndex = 50;
            vrstaReceptaLabel.Text = "Vrsta Recepta:";
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = true;
            statusLabel.Location = new System.Drawing.Point(14, 735);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(40, 13);
            statusLabel.TabIndex = 52;
            statusLabel.Text = "Status:";
            // 
            // steviloPreostalihPonovitevLabel
            // 
            steviloPreostalihPonovitevLabel.AutoSize = true;
            steviloPreostalihPonovitevLabel.Location = new System.Drawing.Point(14, 761);
            steviloPreostalihPonovitevLabel.Name = "steviloPreostalihPonovitevLabel";
            steviloPreostalihPonovitevLabel.Size = new System.Drawing.Size(142, 13);
            steviloPreostalihPonovitevLabel.TabIndex = 54;
            steviloPreostalihPonovitevLabel.Text = "Stevilo Preostalih Ponovitev:";
            // 
            // farmacevtskaOblikaLabel
            // 
            farmacevtskaOblikaLabel.AutoSize = true;
            farmacevtskaOblikaLabel.Location = new System.Drawing.Point(14, 838);
            farmacevtskaOblikaLabel.Name = "farmacevtskaOblikaLabel";
            farmacevtskaOblikaLabel.Size = new System.Drawing.Size(110, 13);
            farmacevtskaOblikaLabel.TabIndex = 56;
            farmacevtskaOblikaLabel.Text = "Farmacevtska Oblika:";
            // 
            // kratkoPoimenovanjeZdravilaLabel
            // 
            kratkoPoimenovanjeZdravilaLabel.AutoSize = true;
            kratkoPoimenovanjeZdravilaLabel.Location = new System.Drawing.Point(14, 863);
            kratkoPoimenovanjeZdravilaLabel.Name = "kratkoPoimenovanjeZdravilaLabel";
            kratkoPoimenovanjeZdravilaLabel.Size = new System.Drawing.Size(152, 13);
            kratkoPoimenovanjeZdravilaLabel.TabIndex = 60;
            kratkoPoimenovanjeZdravilaLabel.Text = "Kratko Poimenovanje Zdravila:";
            // 
            // nacionalnaSifraLabel
            // 
            nacionalnaSifraLabel.AutoSize = true;
            nacionalnaSifraLabel.Location = new System.Drawing.Point(14, 889);
            nacionalnaSifraLabel.Name = "nacionalnaSifraLabel";
            nacionalnaSifraLabel.Size = new System.Drawing.Size(88, 13);
            nacionalnaSifraLabel.TabIndex = 62;
            nacionalnaSifraLabel.Text = "Nacionalna Sifra:";
            // 
            // poimenovanjeZdravilaLabel
            // 
            poimenovanjeZdravilaLabel.AutoSize = true;
            poimenovanjeZdravilaLabel.Location = new System.Drawing.Point(14, 914);
            poimenovanjeZdravilaLabel.Name = "poimenovanjeZdravilaLabel";
            poimenovanjeZdravilaLabel.Size = new System.Drawing.Size(118, 13);
            poimenovanjeZdravilaLabel.TabIndex = 68;
            poimenovanjeZdravilaLabel.Text = "Poimenovanje Zdravila:";
            // 
            // nazivLabel
            // 
            nazivLabel.AutoSize = true;
            nazivLabel.Location = new System.Drawing.Point(14, 980);
            nazivLabel.Name = "nazivLabel";
            nazivLabel.Size = new System.Drawing.Size(37, 13);
            nazivLabel.TabIndex = 71;
            nazivLabel.Text = "Naziv:";
            // 
            // recepturaLabel
            // 
            recepturaLabel.AutoSize = true;
            recepturaLabel.Location = new System.Drawing.Point(14, 1006);
            recepturaLabel.Name = "recepturaLabel";
            recepturaLabel.Size = new System.Drawing.Size(60, 13);
            recepturaLabel.TabIndex = 73;
            recepturaLabel.Text = "Receptura:";
            // 
            // sifraLabel
            // 
            sifraLabel.AutoSize = true;
            sifraLabel.Location = new System.Drawing.Point(14, 1060);
            sifraLabel.Name = "sifraLabel";
            sifraLabel.Size = new System.Drawing.Size(31, 13);
            sifraLabel.TabIndex = 75;
            sifraLabel.Text = "Šifra:";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonShowTransformation);
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 900);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(540, 33);
            this.panelBottom.TabIndex = 0;
            // 
            // buttonShowTransformation
            // 
            this.buttonShowTransformation.Location = new System.Drawing.Point(264, 6);
            this.buttonShowTransformation.Name = "buttonShowTransformation";
            this.buttonShowTransformation.Size = new System.Drawing.Size(183, 23);
            this.buttonShowTransformation.TabIndex = 1;
            this.buttonShowTransformation.Text = "&Prikaži podpisano transformacijo";
            this.buttonShowTransformation.UseVisualStyleBackColor = true;
            this.buttonShowTransformation.Click += new System.EventHandler(this.buttonShowTransformation_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(453, 6);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "&Zapri";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // predpisanoZdraviloBindingSource
            // 
            this.predpisanoZdraviloBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.PredpisanoZdravilo);
            this.predpisanoZdraviloBindingSource.DataError += new System.Windows.Forms.BindingManagerDataErrorEventHandler(this.predpisanoZdraviloBindingSource_DataError);
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.Controls.Add(razlogRazveljavitveLabel);
            this.panelMain.Controls.Add(this.razlogRazveljavitveTextBox);
            this.panelMain.Controls.Add(this.datumVeljavnostiDateTimePicker);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.ucinkovineDataGridView);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(nazivLabel);
            this.panelMain.Controls.Add(this.nazivTextBox);
            this.panelMain.Controls.Add(recepturaLabel);
            this.panelMain.Controls.Add(this.recepturaTextBox);
            this.panelMain.Controls.Add(sifraLabel);
            this.panelMain.Controls.Add(this.sifraTextBox);
            this.panelMain.Controls.Add(this.labelZdravilo);
            this.panelMain.Controls.Add(farmacevtskaOblikaLabel);
            this.panelMain.Controls.Add(this.farmacevtskaOblikaTextBox);
            this.panelMain.Controls.Add(kratkoPoimenovanjeZdravilaLabel);
            this.panelMain.Controls.Add(this.kratkoPoimenovanjeZdravilaTextBox);
            this.panelMain.Controls.Add(nacionalnaSifraLabel);
            this.panelMain.Controls.Add(this.nacionalnaSifraTextBox);
            this.panelMain.Controls.Add(poimenovanjeZdravilaLabel);
            this.panelMain.Controls.Add(this.poimenovanjeZdravilaTextBox);
            this.panelMain.Controls.Add(statusLabel);
            this.panelMain.Controls.Add(this.statusTextBox);
            this.panelMain.Controls.Add(steviloPreostalihPonovitevLabel);
            this.panelMain.Controls.Add(this.steviloPreostalihPonovitevTextBox);
            this.panelMain.Controls.Add(datumVeljavnostiLabel);
            this.panelMain.Controls.Add(frekvencaLabel);
            this.panelMain.Controls.Add(this.frekvencaTextBox);
            this.panelMain.Controls.Add(idLabel);
            this.panelMain.Controls.Add(this.idTextBox);
            this.panelMain.Controls.Add(idPaketaReceptovLabel);
            this.panelMain.Controls.Add(this.idPaketaReceptovTextBox);
            this.panelMain.Controls.Add(interakcijePreverjeneLabel);
            this.panelMain.Controls.Add(this.interakcijePreverjeneCheckBox);
            this.panelMain.Controls.Add(lokalniIdLabel);
            this.panelMain.Controls.Add(this.lokalniIdTextBox);
            this.panelMain.Controls.Add(nacinDoplacilaLabel);
            this.panelMain.Controls.Add(this.nacinDoplacilaTextBox);
            this.panelMain.Controls.Add(navodiloFarmacevtuLabel);
            this.panelMain.Controls.Add(this.navodiloFarmacevtuTextBox);
            this.panelMain.Controls.Add(navodiloPacientuLabel);
            this.panelMain.Controls.Add(this.navodiloPacientuTextBox);
            this.panelMain.Controls.Add(nazivPotiUporabeLabel);
            this.panelMain.Controls.Add(this.nazivPotiUporabeTextBox);
            this.panelMain.Controls.Add(neZamenjujLabel);
            this.panelMain.Controls.Add(this.neZamenjujCheckBox);
            this.panelMain.Controls.Add(nujnoLabel);
            this.panelMain.Controls.Add(this.nujnoCheckBox);
            this.panelMain.Controls.Add(placnikLabel);
            this.panelMain.Controls.Add(this.placnikTextBox);
            this.panelMain.Controls.Add(predpisanaEnotaMereLabel);
            this.panelMain.Controls.Add(this.predpisanaEnotaMereTextBox);
            this.panelMain.Controls.Add(predpisanaKolicinaZdravilaLabel);
            this.panelMain.Controls.Add(this.predpisanaKolicinaZdravilaTextBox);
            this.panelMain.Controls.Add(prekoracitevOdmerkaLabel);
            this.panelMain.Controls.Add(this.prekoracitevOdmerkaCheckBox);
            this.panelMain.Controls.Add(razlogObravnaveLabel);
            this.panelMain.Controls.Add(this.razlogObravnaveTextBox);
            this.panelMain.Controls.Add(steviloOsnovnihEnotLabel);
            this.panelMain.Controls.Add(this.steviloOsnovnihEnotTextBox);
            this.panelMain.Controls.Add(steviloPredpisanihPonovitevLabel);
            this.panelMain.Controls.Add(this.steviloPredpisanihPonovitevTextBox);
            this.panelMain.Controls.Add(tipKolicineZdravilaLabel);
            this.panelMain.Controls.Add(this.tipKolicineZdravilaTextBox);
            this.panelMain.Controls.Add(tipPredpisaLabel);
            this.panelMain.Controls.Add(this.tipPredpisaTextBox);
            this.panelMain.Controls.Add(tipReceptaLabel);
            this.panelMain.Controls.Add(this.tipReceptaTextBox);
            this.panelMain.Controls.Add(tipTerapijeLabel);
            this.panelMain.Controls.Add(this.tipTerapijeTextBox);
            this.panelMain.Controls.Add(vRokeZdravnikuLabel);
            this.panelMain.Controls.Add(this.vRokeZdravnikuCheckBox);
            this.panelMain.Controls.Add(vrstaListineLabel);
            this.panelMain.Controls.Add(this.vrstaListineTextBox);
            this.panelMain.Controls.Add(vrstaReceptaLabel);
            this.panelMain.Controls.Add(this.vrstaReceptaTextBox);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.panelMain.Size = new System.Drawing.Size(540, 900);
            this.panelMain.TabIndex = 64;
            // 
            // datumVeljavnostiDateTimePicker
            // 
            this.datumVeljavnostiDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.predpisanoZdraviloBindingSource, "DelovniPodatki.DatumVeljavnosti", true));
            this.datumVeljavnostiDateTimePicker.Enabled = false;
            this.datumVeljavnostiDateTimePicker.Location = new System.Drawing.Point(171, 19);
            this.datumVeljavnostiDateTimePicker.Name = "datumVeljavnostiDateTimePicker";
            this.datumVeljavnostiDateTimePicker.Size = new System.Drawing.Size(200, 20);
            this.datumVeljavnostiDateTimePicker.TabIndex = 80;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 1097);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 13);
            this.label2.TabIndex = 79;
            this.label2.Text = "UČINKOVINE:";
            // 
            // ucinkovineDataGridView
            // 
            this.ucinkovineDataGridView.AllowUserToAddRows = false;
            this.ucinkovineDataGridView.AllowUserToDeleteRows = false;
            this.ucinkovineDataGridView.AllowUserToResizeRows = false;
            this.ucinkovineDataGridView.AutoGenerateColumns = false;
            this.ucinkovineDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ucinkovineDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            this.ucinkovineDataGridView.DataSource = this.ucinkovineBindingSource;
            this.ucinkovineDataGridView.Location = new System.Drawing.Point(15, 1113);
            this.ucinkovineDataGridView.Name = "ucinkovineDataGridView";
            this.ucinkovineDataGridView.ReadOnly = true;
            this.ucinkovineDataGridView.Size = new System.Drawing.Size(371, 165);
            this.ucinkovineDataGridView.TabIndex = 78;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Sifra";
            this.dataGridViewTextBoxColumn1.HeaderText = "Šifra";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Naziv";
            this.dataGridViewTextBoxColumn2.HeaderText = "Naziv";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Jakost";
            this.dataGridViewTextBoxColumn3.HeaderText = "Jakost";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // ucinkovineBindingSource
            // 
            this.ucinkovineBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Ucinkovina);
            this.ucinkovineBindingSource.DataError += new System.Windows.Forms.BindingManagerDataErrorEventHandler(this.ucinkovineBindingSource_DataError);
            // 
            // zdraviloBindingSource
            // 
            this.zdraviloBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Zdravilo);
            this.zdraviloBindingSource.DataError += new System.Windows.Forms.BindingManagerDataErrorEventHandler(this.zdraviloBindingSource_DataError);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 956);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(216, 13);
            this.label1.TabIndex = 77;
            this.label1.Text = "PODATKI MAGISTRALNEGA PRIPRAVKA:";
            // 
            // nazivTextBox
            // 
            this.nazivTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "MagistralniPripravek.Naziv", true));
            this.nazivTextBox.Location = new System.Drawing.Point(80, 977);
            this.nazivTextBox.Name = "nazivTextBox";
            this.nazivTextBox.ReadOnly = true;
            this.nazivTextBox.Size = new System.Drawing.Size(228, 20);
            this.nazivTextBox.TabIndex = 72;
            // 
            // recepturaTextBox
            // 
            this.recepturaTextBox.AcceptsReturn = true;
            this.recepturaTextBox.AcceptsTab = true;
            this.recepturaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "MagistralniPripravek.Receptura", true));
            this.recepturaTextBox.Location = new System.Drawing.Point(80, 1003);
            this.recepturaTextBox.Multiline = true;
            this.recepturaTextBox.Name = "recepturaTextBox";
            this.recepturaTextBox.ReadOnly = true;
            this.recepturaTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.recepturaTextBox.Size = new System.Drawing.Size(228, 48);
            this.recepturaTextBox.TabIndex = 74;
            // 
            // sifraTextBox
            // 
            this.sifraTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "MagistralniPripravek.Sifra", true));
            this.sifraTextBox.Location = new System.Drawing.Point(80, 1057);
            this.sifraTextBox.Name = "sifraTextBox";
            this.sifraTextBox.ReadOnly = true;
            this.sifraTextBox.Size = new System.Drawing.Size(100, 20);
            this.sifraTextBox.TabIndex = 76;
            // 
            // labelZdravilo
            // 
            this.labelZdravilo.AutoSize = true;
            this.labelZdravilo.Location = new System.Drawing.Point(14, 811);
            this.labelZdravilo.Name = "labelZdravilo";
            this.labelZdravilo.Size = new System.Drawing.Size(61, 13);
            this.labelZdravilo.TabIndex = 70;
            this.labelZdravilo.Text = "ZDRAVILO";
            // 
            // farmacevtskaOblikaTextBox
            // 
            this.farmacevtskaOblikaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "Zdravilo.FarmacevtskaOblikaNaziv", true));
            this.farmacevtskaOblikaTextBox.Location = new System.Drawing.Point(208, 835);
            this.farmacevtskaOblikaTextBox.Name = "farmacevtskaOblikaTextBox";
            this.farmacevtskaOblikaTextBox.ReadOnly = true;
            this.farmacevtskaOblikaTextBox.Size = new System.Drawing.Size(100, 20);
            this.farmacevtskaOblikaTextBox.TabIndex = 57;
            // 
            // kratkoPoimenovanjeZdravilaTextBox
            // 
            this.kratkoPoimenovanjeZdravilaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "Zdravilo.KratkoPoimenovanjeZdravila", true));
            this.kratkoPoimenovanjeZdravilaTextBox.Location = new System.Drawing.Point(208, 860);
            this.kratkoPoimenovanjeZdravilaTextBox.Name = "kratkoPoimenovanjeZdravilaTextBox";
            this.kratkoPoimenovanjeZdravilaTextBox.ReadOnly = true;
            this.kratkoPoimenovanjeZdravilaTextBox.Size = new System.Drawing.Size(100, 20);
            this.kratkoPoimenovanjeZdravilaTextBox.TabIndex = 61;
            // 
            // nacionalnaSifraTextBox
            // 
            this.nacionalnaSifraTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "Zdravilo.NacionalnaSifra", true));
            this.nacionalnaSifraTextBox.Location = new System.Drawing.Point(208, 886);
            this.nacionalnaSifraTextBox.Name = "nacionalnaSifraTextBox";
            this.nacionalnaSifraTextBox.ReadOnly = true;
            this.nacionalnaSifraTextBox.Size = new System.Drawing.Size(100, 20);
            this.nacionalnaSifraTextBox.TabIndex = 63;
            // 
            // poimenovanjeZdravilaTextBox
            // 
            this.poimenovanjeZdravilaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "Zdravilo.PoimenovanjeZdravila", true));
            this.poimenovanjeZdravilaTextBox.Location = new System.Drawing.Point(208, 911);
            this.poimenovanjeZdravilaTextBox.Name = "poimenovanjeZdravilaTextBox";
            this.poimenovanjeZdravilaTextBox.ReadOnly = true;
            this.poimenovanjeZdravilaTextBox.Size = new System.Drawing.Size(100, 20);
            this.poimenovanjeZdravilaTextBox.TabIndex = 69;
            // 
            // statusTextBox
            // 
            this.statusTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "DelovniPodatki.Status", true));
            this.statusTextBox.Location = new System.Drawing.Point(171, 732);
            this.statusTextBox.Name = "statusTextBox";
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.Size = new System.Drawing.Size(100, 20);
            this.statusTextBox.TabIndex = 53;
            // 
            // steviloPreostalihPonovitevTextBox
            // 
            this.steviloPreostalihPonovitevTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "DelovniPodatki.SteviloPreostalihPonovitev", true));
            this.steviloPreostalihPonovitevTextBox.Location = new System.Drawing.Point(171, 758);
            this.steviloPreostalihPonovitevTextBox.Name = "steviloPreostalihPonovitevTextBox";
            this.steviloPreostalihPonovitevTextBox.ReadOnly = true;
            this.steviloPreostalihPonovitevTextBox.Size = new System.Drawing.Size(100, 20);
            this.steviloPreostalihPonovitevTextBox.TabIndex = 55;
            // 
            // frekvencaTextBox
            // 
            this.frekvencaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "Frekvenca", true));
            this.frekvencaTextBox.Location = new System.Drawing.Point(171, 45);
            this.frekvencaTextBox.Name = "frekvencaTextBox";
            this.frekvencaTextBox.ReadOnly = true;
            this.frekvencaTextBox.Size = new System.Drawing.Size(200, 20);
            this.frekvencaTextBox.TabIndex = 3;
            // 
            // idTextBox
            // 
            this.idTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "Id", true));
            this.idTextBox.Location = new System.Drawing.Point(171, 71);
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.ReadOnly = true;
            this.idTextBox.Size = new System.Drawing.Size(200, 20);
            this.idTextBox.TabIndex = 5;
            // 
            // idPaketaReceptovTextBox
            // 
            this.idPaketaReceptovTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "IdPaketaReceptov", true));
            this.idPaketaReceptovTextBox.Location = new System.Drawing.Point(171, 97);
            this.idPaketaReceptovTextBox.Name = "idPaketaReceptovTextBox";
            this.idPaketaReceptovTextBox.ReadOnly = true;
            this.idPaketaReceptovTextBox.Size = new System.Drawing.Size(200, 20);
            this.idPaketaReceptovTextBox.TabIndex = 7;
            // 
            // interakcijePreverjeneCheckBox
            // 
            this.interakcijePreverjeneCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.predpisanoZdraviloBindingSource, "InterakcijePreverjene", true));
            this.interakcijePreverjeneCheckBox.Enabled = false;
            this.interakcijePreverjeneCheckBox.Location = new System.Drawing.Point(171, 123);
            this.interakcijePreverjeneCheckBox.Name = "interakcijePreverjeneCheckBox";
            this.interakcijePreverjeneCheckBox.Size = new System.Drawing.Size(200, 24);
            this.interakcijePreverjeneCheckBox.TabIndex = 9;
            this.interakcijePreverjeneCheckBox.UseVisualStyleBackColor = true;
            // 
            // lokalniIdTextBox
            // 
            this.lokalniIdTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "LokalniId", true));
            this.lokalniIdTextBox.Location = new System.Drawing.Point(171, 153);
            this.lokalniIdTextBox.Name = "lokalniIdTextBox";
            this.lokalniIdTextBox.ReadOnly = true;
            this.lokalniIdTextBox.Size = new System.Drawing.Size(200, 20);
            this.lokalniIdTextBox.TabIndex = 11;
            // 
            // nacinDoplacilaTextBox
            // 
            this.nacinDoplacilaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "NacinDoplacila", true));
            this.nacinDoplacilaTextBox.Location = new System.Drawing.Point(171, 179);
            this.nacinDoplacilaTextBox.Name = "nacinDoplacilaTextBox";
            this.nacinDoplacilaTextBox.ReadOnly = true;
            this.nacinDoplacilaTextBox.Size = new System.Drawing.Size(200, 20);
            this.nacinDoplacilaTextBox.TabIndex = 13;
            // 
            // navodiloFarmacevtuTextBox
            // 
            this.navodiloFarmacevtuTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "NavodiloFarmacevtu", true));
            this.navodiloFarmacevtuTextBox.Location = new System.Drawing.Point(171, 205);
            this.navodiloFarmacevtuTextBox.Name = "navodiloFarmacevtuTextBox";
            this.navodiloFarmacevtuTextBox.ReadOnly = true;
            this.navodiloFarmacevtuTextBox.Size = new System.Drawing.Size(200, 20);
            this.navodiloFarmacevtuTextBox.TabIndex = 15;
            // 
            // navodiloPacientuTextBox
            // 
            this.navodiloPacientuTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "NavodiloPacientu", true));
            this.navodiloPacientuTextBox.Location = new System.Drawing.Point(171, 231);
            this.navodiloPacientuTextBox.Name = "navodiloPacientuTextBox";
            this.navodiloPacientuTextBox.ReadOnly = true;
            this.navodiloPacientuTextBox.Size = new System.Drawing.Size(200, 20);
            this.navodiloPacientuTextBox.TabIndex = 17;
            // 
            // nazivPotiUporabeTextBox
            // 
            this.nazivPotiUporabeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "NazivPotiUporabe", true));
            this.nazivPotiUporabeTextBox.Location = new System.Drawing.Point(171, 257);
            this.nazivPotiUporabeTextBox.Name = "nazivPotiUporabeTextBox";
            this.nazivPotiUporabeTextBox.ReadOnly = true;
            this.nazivPotiUporabeTextBox.Size = new System.Drawing.Size(200, 20);
            this.nazivPotiUporabeTextBox.TabIndex = 19;
            // 
            // neZamenjujCheckBox
            // 
            this.neZamenjujCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.predpisanoZdraviloBindingSource, "NeZamenjuj", true));
            this.neZamenjujCheckBox.Enabled = false;
            this.neZamenjujCheckBox.Location = new System.Drawing.Point(171, 283);
            this.neZamenjujCheckBox.Name = "neZamenjujCheckBox";
            this.neZamenjujCheckBox.Size = new System.Drawing.Size(200, 24);
            this.neZamenjujCheckBox.TabIndex = 21;
            this.neZamenjujCheckBox.UseVisualStyleBackColor = true;
            // 
            // nujnoCheckBox
            // 
            this.nujnoCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.predpisanoZdraviloBindingSource, "Nujno", true));
            this.nujnoCheckBox.Enabled = false;
            this.nujnoCheckBox.Location = new System.Drawing.Point(171, 313);
            this.nujnoCheckBox.Name = "nujnoCheckBox";
            this.nujnoCheckBox.Size = new System.Drawing.Size(200, 24);
            this.nujnoCheckBox.TabIndex = 23;
            this.nujnoCheckBox.UseVisualStyleBackColor = true;
            // 
            // placnikTextBox
            // 
            this.placnikTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "Placnik", true));
            this.placnikTextBox.Location = new System.Drawing.Point(171, 343);
            this.placnikTextBox.Name = "placnikTextBox";
            this.placnikTextBox.ReadOnly = true;
            this.placnikTextBox.Size = new System.Drawing.Size(200, 20);
            this.placnikTextBox.TabIndex = 25;
            // 
            // predpisanaEnotaMereTextBox
            // 
            this.predpisanaEnotaMereTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "PredpisanaEnotaMere", true));
            this.predpisanaEnotaMereTextBox.Location = new System.Drawing.Point(171, 369);
            this.predpisanaEnotaMereTextBox.Name = "predpisanaEnotaMereTextBox";
            this.predpisanaEnotaMereTextBox.ReadOnly = true;
            this.predpisanaEnotaMereTextBox.Size = new System.Drawing.Size(200, 20);
            this.predpisanaEnotaMereTextBox.TabIndex = 27;
            // 
            // predpisanaKolicinaZdravilaTextBox
            // 
            this.predpisanaKolicinaZdravilaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "PredpisanaKolicinaZdravila", true));
            this.predpisanaKolicinaZdravilaTextBox.Location = new System.Drawing.Point(171, 395);
            this.predpisanaKolicinaZdravilaTextBox.Name = "predpisanaKolicinaZdravilaTextBox";
            this.predpisanaKolicinaZdravilaTextBox.ReadOnly = true;
            this.predpisanaKolicinaZdravilaTextBox.Size = new System.Drawing.Size(200, 20);
            this.predpisanaKolicinaZdravilaTextBox.TabIndex = 29;
            // 
            // prekoracitevOdmerkaCheckBox
            // 
            this.prekoracitevOdmerkaCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.predpisanoZdraviloBindingSource, "PrekoracitevOdmerka", true));
            this.prekoracitevOdmerkaCheckBox.Enabled = false;
            this.prekoracitevOdmerkaCheckBox.Location = new System.Drawing.Point(171, 421);
            this.prekoracitevOdmerkaCheckBox.Name = "prekoracitevOdmerkaCheckBox";
            this.prekoracitevOdmerkaCheckBox.Size = new System.Drawing.Size(200, 24);
            this.prekoracitevOdmerkaCheckBox.TabIndex = 31;
            this.prekoracitevOdmerkaCheckBox.UseVisualStyleBackColor = true;
            // 
            // razlogObravnaveTextBox
            // 
            this.razlogObravnaveTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "RazlogObravnave", true));
            this.razlogObravnaveTextBox.Location = new System.Drawing.Point(171, 451);
            this.razlogObravnaveTextBox.Name = "razlogObravnaveTextBox";
            this.razlogObravnaveTextBox.ReadOnly = true;
            this.razlogObravnaveTextBox.Size = new System.Drawing.Size(200, 20);
            this.razlogObravnaveTextBox.TabIndex = 33;
            // 
            // steviloOsnovnihEnotTextBox
            // 
            this.steviloOsnovnihEnotTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "SteviloOsnovnihEnot", true));
            this.steviloOsnovnihEnotTextBox.Location = new System.Drawing.Point(171, 477);
            this.steviloOsnovnihEnotTextBox.Name = "steviloOsnovnihEnotTextBox";
            this.steviloOsnovnihEnotTextBox.ReadOnly = true;
            this.steviloOsnovnihEnotTextBox.Size = new System.Drawing.Size(200, 20);
            this.steviloOsnovnihEnotTextBox.TabIndex = 35;
            // 
            // steviloPredpisanihPonovitevTextBox
            // 
            this.steviloPredpisanihPonovitevTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "SteviloPredpisanihPonovitev", true));
            this.steviloPredpisanihPonovitevTextBox.Location = new System.Drawing.Point(171, 503);
            this.steviloPredpisanihPonovitevTextBox.Name = "steviloPredpisanihPonovitevTextBox";
            this.steviloPredpisanihPonovitevTextBox.ReadOnly = true;
            this.steviloPredpisanihPonovitevTextBox.Size = new System.Drawing.Size(200, 20);
            this.steviloPredpisanihPonovitevTextBox.TabIndex = 37;
            // 
            // tipKolicineZdravilaTextBox
            // 
            this.tipKolicineZdravilaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "TipKolicineZdravila", true));
            this.tipKolicineZdravilaTextBox.Location = new System.Drawing.Point(171, 529);
            this.tipKolicineZdravilaTextBox.Name = "tipKolicineZdravilaTextBox";
            this.tipKolicineZdravilaTextBox.ReadOnly = true;
            this.tipKolicineZdravilaTextBox.Size = new System.Drawing.Size(200, 20);
            this.tipKolicineZdravilaTextBox.TabIndex = 39;
            // 
            // tipPredpisaTextBox
            // 
            this.tipPredpisaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "TipPredpisa", true));
            this.tipPredpisaTextBox.Location = new System.Drawing.Point(171, 555);
            this.tipPredpisaTextBox.Name = "tipPredpisaTextBox";
            this.tipPredpisaTextBox.ReadOnly = true;
            this.tipPredpisaTextBox.Size = new System.Drawing.Size(200, 20);
            this.tipPredpisaTextBox.TabIndex = 41;
            // 
            // tipReceptaTextBox
            // 
            this.tipReceptaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "TipRecepta", true));
            this.tipReceptaTextBox.Location = new System.Drawing.Point(171, 581);
            this.tipReceptaTextBox.Name = "tipReceptaTextBox";
            this.tipReceptaTextBox.ReadOnly = true;
            this.tipReceptaTextBox.Size = new System.Drawing.Size(200, 20);
            this.tipReceptaTextBox.TabIndex = 43;
            // 
            // tipTerapijeTextBox
            // 
            this.tipTerapijeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "TipTerapije", true));
            this.tipTerapijeTextBox.Location = new System.Drawing.Point(171, 607);
            this.tipTerapijeTextBox.Name = "tipTerapijeTextBox";
            this.tipTerapijeTextBox.ReadOnly = true;
            this.tipTerapijeTextBox.Size = new System.Drawing.Size(200, 20);
            this.tipTerapijeTextBox.TabIndex = 45;
            // 
            // vRokeZdravnikuCheckBox
            // 
            this.vRokeZdravnikuCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.predpisanoZdraviloBindingSource, "VRokeZdravniku", true));
            this.vRokeZdravnikuCheckBox.Enabled = false;
            this.vRokeZdravnikuCheckBox.Location = new System.Drawing.Point(171, 633);
            this.vRokeZdravnikuCheckBox.Name = "vRokeZdravnikuCheckBox";
            this.vRokeZdravnikuCheckBox.Size = new System.Drawing.Size(200, 24);
            this.vRokeZdravnikuCheckBox.TabIndex = 47;
            this.vRokeZdravnikuCheckBox.UseVisualStyleBackColor = true;
            // 
            // vrstaListineTextBox
            // 
            this.vrstaListineTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "VrstaListine", true));
            this.vrstaListineTextBox.Location = new System.Drawing.Point(171, 663);
            this.vrstaListineTextBox.Name = "vrstaListineTextBox";
            this.vrstaListineTextBox.ReadOnly = true;
            this.vrstaListineTextBox.Size = new System.Drawing.Size(200, 20);
            this.vrstaListineTextBox.TabIndex = 49;
            // 
            // vrstaReceptaTextBox
            // 
            this.vrstaReceptaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "VrstaRecepta", true));
            this.vrstaReceptaTextBox.Location = new System.Drawing.Point(171, 689);
            this.vrstaReceptaTextBox.Name = "vrstaReceptaTextBox";
            this.vrstaReceptaTextBox.ReadOnly = true;
            this.vrstaReceptaTextBox.Size = new System.Drawing.Size(200, 20);
            this.vrstaReceptaTextBox.TabIndex = 51;
            // 
            // razlogRazveljavitveLabel
            // 
            razlogRazveljavitveLabel.AutoSize = true;
            razlogRazveljavitveLabel.Location = new System.Drawing.Point(14, 783);
            razlogRazveljavitveLabel.Name = "razlogRazveljavitveLabel";
            razlogRazveljavitveLabel.Size = new System.Drawing.Size(110, 13);
            razlogRazveljavitveLabel.TabIndex = 80;
            razlogRazveljavitveLabel.Text = "Razlog Razveljavitve:";
            // 
            // razlogRazveljavitveTextBox
            // 
            this.razlogRazveljavitveTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.predpisanoZdraviloBindingSource, "DelovniPodatki.RazlogRazveljavitve", true));
            this.razlogRazveljavitveTextBox.Enabled = false;
            this.razlogRazveljavitveTextBox.Location = new System.Drawing.Point(171, 780);
            this.razlogRazveljavitveTextBox.Name = "razlogRazveljavitveTextBox";
            this.razlogRazveljavitveTextBox.Size = new System.Drawing.Size(200, 20);
            this.razlogRazveljavitveTextBox.TabIndex = 81;
            // 
            // ViewPrescriptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(540, 933);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.Name = "ViewPrescriptionForm";
            this.Text = "Podatki o predpisu";
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.predpisanoZdraviloBindingSource)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zdraviloBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private Panel panelBottom;
        private Button buttonClose;
        private BindingSource predpisanoZdraviloBindingSource;
        private Panel panelMain;
        private TextBox farmacevtskaOblikaTextBox;
        private TextBox kratkoPoimenovanjeZdravilaTextBox;
        private TextBox nacionalnaSifraTextBox;
        private TextBox poimenovanjeZdravilaTextBox;
        private TextBox statusTextBox;
        private TextBox steviloPreostalihPonovitevTextBox;
        private TextBox frekvencaTextBox;
        private TextBox idTextBox;
        private TextBox idPaketaReceptovTextBox;
        private CheckBox interakcijePreverjeneCheckBox;
        private TextBox lokalniIdTextBox;
        private TextBox nacinDoplacilaTextBox;
        private TextBox navodiloFarmacevtuTextBox;
        private TextBox navodiloPacientuTextBox;
        private TextBox nazivPotiUporabeTextBox;
        private CheckBox neZamenjujCheckBox;
        private CheckBox nujnoCheckBox;
        private TextBox placnikTextBox;
        private TextBox predpisanaEnotaMereTextBox;
        private TextBox predpisanaKolicinaZdravilaTextBox;
        private CheckBox prekoracitevOdmerkaCheckBox;
        private TextBox razlogObravnaveTextBox;
        private TextBox steviloOsnovnihEnotTextBox;
        private TextBox steviloPredpisanihPonovitevTextBox;
        private TextBox tipKolicineZdravilaTextBox;
        private TextBox tipPredpisaTextBox;
        private TextBox tipReceptaTextBox;
        private TextBox tipTerapijeTextBox;
        private CheckBox vRokeZdravnikuCheckBox;
        private TextBox vrstaListineTextBox;
        private TextBox vrstaReceptaTextBox;
        private Label labelZdravilo;
        private BindingSource zdraviloBindingSource;
        private BindingSource ucinkovineBindingSource;
        private Label label1;
        private TextBox nazivTextBox;
        private TextBox recepturaTextBox;
        private TextBox sifraTextBox;
        private Label label2;
        private DataGridView ucinkovineDataGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DateTimePicker datumVeljavnostiDateTimePicker;
        private Button buttonShowTransformation;
        private TextBox razlogRazveljavitveTextBox;
    }
}
