namespace IKReceptiTest.Views
{
   partial class MainForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.GroupBox prijavaGroupBox;
      private System.Windows.Forms.Button konfigurirajButton;
      private System.Windows.Forms.ComboBox virCertifikataComboBox;
      private System.Windows.Forms.ComboBox institucijaComboBox;
      private System.Windows.Forms.TextBox certifikatTextBox;
      private System.Windows.Forms.Button izbiraCertifikataButton;
      private System.Windows.Forms.Button prijavaButton;
      private System.Windows.Forms.Button statusButton;
      private System.Windows.Forms.Button odjavaButton;
      private System.Windows.Forms.GroupBox paketGroupBox;
      private System.Windows.Forms.Button novPaketButton;
      private System.Windows.Forms.Button pacientButton;
      private System.Windows.Forms.Button institucijaButton;
      private System.Windows.Forms.Button zdravnikButton;
      private System.Windows.Forms.ListBox zdravilaListBox;
      private System.Windows.Forms.Button zdraviloButton;
      private System.Windows.Forms.Button pripraviPaketButton;
      private System.Windows.Forms.Button prikaziPaketButton;
      private System.Windows.Forms.Button podpisiPaketButton;
      private System.Windows.Forms.Button oddajPaketButton;
      private System.Windows.Forms.Button razveljaviPaketButton;
      private System.Windows.Forms.Button zavrniPaketButton;
      private System.Windows.Forms.Button interakcijeButton;
      private System.Windows.Forms.GroupBox izdajaGroupBox;
      private System.Windows.Forms.Button novaIzdajaButton;
      private System.Windows.Forms.Button farmacevtButton;
      private System.Windows.Forms.Button podatkiPredpisaButton;
      private System.Windows.Forms.Button pripraviIzdajoButton;
      private System.Windows.Forms.Button podpisiIzdajoButton;
      private System.Windows.Forms.Button razveljaviIzdajoButton;
      private System.Windows.Forms.Label razlogLabel;
      private System.Windows.Forms.TextBox razlogTextBox;
      private System.Windows.Forms.GroupBox pregledGroupBox;
      private System.Windows.Forms.Label receptIdLabel;
      private System.Windows.Forms.TextBox receptIdTextBox;
      private System.Windows.Forms.Button prikaziReceptButton;
      private System.Windows.Forms.Button preveriPodpisButton;
      private System.Windows.Forms.TextBox rezultatTextBox;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
         this.prijavaGroupBox = new System.Windows.Forms.GroupBox();
         this.konfigurirajButton = new System.Windows.Forms.Button();
         this.virCertifikataComboBox = new System.Windows.Forms.ComboBox();
         this.institucijaComboBox = new System.Windows.Forms.ComboBox();
         this.certifikatTextBox = new System.Windows.Forms.TextBox();
         this.izbiraCertifikataButton = new System.Windows.Forms.Button();
         this.prijavaButton = new System.Windows.Forms.Button();
         this.statusButton = new System.Windows.Forms.Button();
         this.odjavaButton = new System.Windows.Forms.Button();
         this.paketGroupBox = new System.Windows.Forms.GroupBox();
         this.novPaketButton = new System.Windows.Forms.Button();
         this.pacientButton = new System.Windows.Forms.Button();
         this.institucijaButton = new System.Windows.Forms.Button();
         this.zdravnikButton = new System.Windows.Forms.Button();
         this.zdravilaListBox = new System.Windows.Forms.ListBox();
         this.zdraviloButton = new System.Windows.Forms.Button();
         this.pripraviPaketButton = new System.Windows.Forms.Button();
         this.prikaziPaketButton = new System.Windows.Forms.Button();
         this.podpisiPaketButton = new System.Windows.Forms.Button();
         this.oddajPaketButton = new System.Windows.Forms.Button();
         this.razveljaviPaketButton = new System.Windows.Forms.Button();
         this.zavrniPaketButton = new System.Windows.Forms.Button();
         this.interakcijeButton = new System.Windows.Forms.Button();
         this.izdajaGroupBox = new System.Windows.Forms.GroupBox();
         this.novaIzdajaButton = new System.Windows.Forms.Button();
         this.farmacevtButton = new System.Windows.Forms.Button();
         this.podatkiPredpisaButton = new System.Windows.Forms.Button();
         this.pripraviIzdajoButton = new System.Windows.Forms.Button();
         this.podpisiIzdajoButton = new System.Windows.Forms.Button();
         this.razveljaviIzdajoButton = new System.Windows.Forms.Button();
         this.razlogLabel = new System.Windows.Forms.Label();
         this.razlogTextBox = new System.Windows.Forms.TextBox();
         this.pregledGroupBox = new System.Windows.Forms.GroupBox();
         this.receptIdLabel = new System.Windows.Forms.Label();
         this.receptIdTextBox = new System.Windows.Forms.TextBox();
         this.prikaziReceptButton = new System.Windows.Forms.Button();
         this.preveriPodpisButton = new System.Windows.Forms.Button();
         this.rezultatTextBox = new System.Windows.Forms.TextBox();
         this.prijavaGroupBox.SuspendLayout();
         this.paketGroupBox.SuspendLayout();
         this.izdajaGroupBox.SuspendLayout();
         this.pregledGroupBox.SuspendLayout();
         this.SuspendLayout();
         // 
         // konfigurirajButton
         // 
         this.konfigurirajButton.Location = new System.Drawing.Point(10, 20);
         this.konfigurirajButton.Name = "konfigurirajButton";
         this.konfigurirajButton.Size = new System.Drawing.Size(180, 23);
         this.konfigurirajButton.TabIndex = 0;
         this.konfigurirajButton.Text = "Konfiguracija...";
         this.konfigurirajButton.UseVisualStyleBackColor = true;
         this.konfigurirajButton.Click += new System.EventHandler(this.konfigurirajButton_Click);
         // 
         // virCertifikataComboBox
         // 
         this.virCertifikataComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.virCertifikataComboBox.Location = new System.Drawing.Point(10, 49);
         this.virCertifikataComboBox.Name = "virCertifikataComboBox";
         this.virCertifikataComboBox.Size = new System.Drawing.Size(180, 21);
         this.virCertifikataComboBox.TabIndex = 1;
         // 
         // institucijaComboBox
         // 
         this.institucijaComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.institucijaComboBox.Items.AddRange(new object[] {
            "ZD",
            "Lekarna"});
         this.institucijaComboBox.Location = new System.Drawing.Point(10, 76);
         this.institucijaComboBox.Name = "institucijaComboBox";
         this.institucijaComboBox.Size = new System.Drawing.Size(180, 21);
         this.institucijaComboBox.TabIndex = 2;
         // 
         // certifikatTextBox
         // 
         this.certifikatTextBox.Location = new System.Drawing.Point(10, 103);
         this.certifikatTextBox.Name = "certifikatTextBox";
         this.certifikatTextBox.Size = new System.Drawing.Size(180, 20);
         this.certifikatTextBox.TabIndex = 3;
         // 
         // izbiraCertifikataButton
         // 
         this.izbiraCertifikataButton.Location = new System.Drawing.Point(10, 129);
         this.izbiraCertifikataButton.Name = "izbiraCertifikataButton";
         this.izbiraCertifikataButton.Size = new System.Drawing.Size(180, 23);
         this.izbiraCertifikataButton.TabIndex = 4;
         this.izbiraCertifikataButton.Text = "Izberi certifikat...";
         this.izbiraCertifikataButton.UseVisualStyleBackColor = true;
         this.izbiraCertifikataButton.Click += new System.EventHandler(this.izbiraCertifikataButton_Click);
         // 
         // prijavaButton
         // 
         this.prijavaButton.Location = new System.Drawing.Point(10, 158);
         this.prijavaButton.Name = "prijavaButton";
         this.prijavaButton.Size = new System.Drawing.Size(180, 23);
         this.prijavaButton.TabIndex = 5;
         this.prijavaButton.Text = "Prijava";
         this.prijavaButton.UseVisualStyleBackColor = true;
         this.prijavaButton.Click += new System.EventHandler(this.prijavaButton_Click);
         // 
         // statusButton
         // 
         this.statusButton.Location = new System.Drawing.Point(10, 187);
         this.statusButton.Name = "statusButton";
         this.statusButton.Size = new System.Drawing.Size(180, 23);
         this.statusButton.TabIndex = 6;
         this.statusButton.Text = "Status prijave";
         this.statusButton.UseVisualStyleBackColor = true;
         this.statusButton.Click += new System.EventHandler(this.statusButton_Click);
         // 
         // odjavaButton
         // 
         this.odjavaButton.Location = new System.Drawing.Point(10, 216);
         this.odjavaButton.Name = "odjavaButton";
         this.odjavaButton.Size = new System.Drawing.Size(180, 23);
         this.odjavaButton.TabIndex = 7;
         this.odjavaButton.Text = "Odjava";
         this.odjavaButton.UseVisualStyleBackColor = true;
         this.odjavaButton.Click += new System.EventHandler(this.odjavaButton_Click);
         // 
         // prijavaGroupBox
         // 
         this.prijavaGroupBox.Controls.Add(this.konfigurirajButton);
         this.prijavaGroupBox.Controls.Add(this.virCertifikataComboBox);
         this.prijavaGroupBox.Controls.Add(this.institucijaComboBox);
         this.prijavaGroupBox.Controls.Add(this.certifikatTextBox);
         this.prijavaGroupBox.Controls.Add(this.izbiraCertifikataButton);
         this.prijavaGroupBox.Controls.Add(this.prijavaButton);
         this.prijavaGroupBox.Controls.Add(this.statusButton);
         this.prijavaGroupBox.Controls.Add(this.odjavaButton);
         this.prijavaGroupBox.Location = new System.Drawing.Point(12, 12);
         this.prijavaGroupBox.Name = "prijavaGroupBox";
         this.prijavaGroupBox.Size = new System.Drawing.Size(200, 251);
         this.prijavaGroupBox.TabIndex = 0;
         this.prijavaGroupBox.TabStop = false;
         this.prijavaGroupBox.Text = "Prijava";
         // 
         // novPaketButton
         // 
         this.novPaketButton.Location = new System.Drawing.Point(10, 20);
         this.novPaketButton.Name = "novPaketButton";
         this.novPaketButton.Size = new System.Drawing.Size(180, 23);
         this.novPaketButton.TabIndex = 0;
         this.novPaketButton.Text = "Nov paket";
         this.novPaketButton.UseVisualStyleBackColor = true;
         this.novPaketButton.Click += new System.EventHandler(this.novPaketButton_Click);
         // 
         // pacientButton
         // 
         this.pacientButton.Location = new System.Drawing.Point(10, 49);
         this.pacientButton.Name = "pacientButton";
         this.pacientButton.Size = new System.Drawing.Size(180, 23);
         this.pacientButton.TabIndex = 1;
         this.pacientButton.Text = "Pacient...";
         this.pacientButton.UseVisualStyleBackColor = true;
         this.pacientButton.Click += new System.EventHandler(this.pacientButton_Click);
         // 
         // institucijaButton
         // 
         this.institucijaButton.Location = new System.Drawing.Point(10, 78);
         this.institucijaButton.Name = "institucijaButton";
         this.institucijaButton.Size = new System.Drawing.Size(180, 23);
         this.institucijaButton.TabIndex = 2;
         this.institucijaButton.Text = "Institucija...";
         this.institucijaButton.UseVisualStyleBackColor = true;
         this.institucijaButton.Click += new System.EventHandler(this.institucijaButton_Click);
         // 
         // zdravnikButton
         // 
         this.zdravnikButton.Location = new System.Drawing.Point(10, 107);
         this.zdravnikButton.Name = "zdravnikButton";
         this.zdravnikButton.Size = new System.Drawing.Size(180, 23);
         this.zdravnikButton.TabIndex = 3;
         this.zdravnikButton.Text = "Zdravnik...";
         this.zdravnikButton.UseVisualStyleBackColor = true;
         this.zdravnikButton.Click += new System.EventHandler(this.zdravnikButton_Click);
         // 
         // zdravilaListBox
         // 
         this.zdravilaListBox.Location = new System.Drawing.Point(10, 136);
         this.zdravilaListBox.Name = "zdravilaListBox";
         this.zdravilaListBox.Size = new System.Drawing.Size(180, 56);
         this.zdravilaListBox.TabIndex = 4;
         // 
         // zdraviloButton
         // 
         this.zdraviloButton.Location = new System.Drawing.Point(10, 198);
         this.zdraviloButton.Name = "zdraviloButton";
         this.zdraviloButton.Size = new System.Drawing.Size(180, 23);
         this.zdraviloButton.TabIndex = 5;
         this.zdraviloButton.Text = "Zdravilo...";
         this.zdraviloButton.UseVisualStyleBackColor = true;
         this.zdraviloButton.Click += new System.EventHandler(this.zdraviloButton_Click);
         // 
         // pripraviPaketButton
         // 
         this.pripraviPaketButton.Location = new System.Drawing.Point(10, 227);
         this.pripraviPaketButton.Name = "pripraviPaketButton";
         this.pripraviPaketButton.Size = new System.Drawing.Size(180, 23);
         this.pripraviPaketButton.TabIndex = 6;
         this.pripraviPaketButton.Text = "Pripravi";
         this.pripraviPaketButton.UseVisualStyleBackColor = true;
         this.pripraviPaketButton.Click += new System.EventHandler(this.pripraviPaketButton_Click);
         // 
         // prikaziPaketButton
         // 
         this.prikaziPaketButton.Location = new System.Drawing.Point(10, 256);
         this.prikaziPaketButton.Name = "prikaziPaketButton";
         this.prikaziPaketButton.Size = new System.Drawing.Size(180, 23);
         this.prikaziPaketButton.TabIndex = 7;
         this.prikaziPaketButton.Text = "Prikaži";
         this.prikaziPaketButton.UseVisualStyleBackColor = true;
         this.prikaziPaketButton.Click += new System.EventHandler(this.prikaziPaketButton_Click);
         // 
         // podpisiPaketButton
         // 
         this.podpisiPaketButton.Location = new System.Drawing.Point(10, 285);
         this.podpisiPaketButton.Name = "podpisiPaketButton";
         this.podpisiPaketButton.Size = new System.Drawing.Size(180, 23);
         this.podpisiPaketButton.TabIndex = 8;
         this.podpisiPaketButton.Text = "Podpiši in oddaj";
         this.podpisiPaketButton.UseVisualStyleBackColor = true;
         this.podpisiPaketButton.Click += new System.EventHandler(this.podpisiPaketButton_Click);
         // 
         // oddajPaketButton
         // 
         this.oddajPaketButton.Location = new System.Drawing.Point(10, 314);
         this.oddajPaketButton.Name = "oddajPaketButton";
         this.oddajPaketButton.Size = new System.Drawing.Size(180, 23);
         this.oddajPaketButton.TabIndex = 9;
         this.oddajPaketButton.Text = "Oddaj s podpisom iz datoteke...";
         this.oddajPaketButton.UseVisualStyleBackColor = true;
         this.oddajPaketButton.Click += new System.EventHandler(this.oddajPaketButton_Click);
         // 
         // razveljaviPaketButton
         // 
         this.razveljaviPaketButton.Location = new System.Drawing.Point(10, 343);
         this.razveljaviPaketButton.Name = "razveljaviPaketButton";
         this.razveljaviPaketButton.Size = new System.Drawing.Size(180, 23);
         this.razveljaviPaketButton.TabIndex = 10;
         this.razveljaviPaketButton.Text = "Razveljavi";
         this.razveljaviPaketButton.UseVisualStyleBackColor = true;
         this.razveljaviPaketButton.Click += new System.EventHandler(this.razveljaviPaketButton_Click);
         // 
         // zavrniPaketButton
         // 
         this.zavrniPaketButton.Location = new System.Drawing.Point(10, 372);
         this.zavrniPaketButton.Name = "zavrniPaketButton";
         this.zavrniPaketButton.Size = new System.Drawing.Size(180, 23);
         this.zavrniPaketButton.TabIndex = 11;
         this.zavrniPaketButton.Text = "Zavrni";
         this.zavrniPaketButton.UseVisualStyleBackColor = true;
         this.zavrniPaketButton.Click += new System.EventHandler(this.zavrniPaketButton_Click);
         // 
         // interakcijeButton
         // 
         this.interakcijeButton.Location = new System.Drawing.Point(10, 401);
         this.interakcijeButton.Name = "interakcijeButton";
         this.interakcijeButton.Size = new System.Drawing.Size(180, 23);
         this.interakcijeButton.TabIndex = 12;
         this.interakcijeButton.Text = "Poročilo o interakcijah";
         this.interakcijeButton.UseVisualStyleBackColor = true;
         this.interakcijeButton.Click += new System.EventHandler(this.interakcijeButton_Click);
         // 
         // paketGroupBox
         // 
         this.paketGroupBox.Controls.Add(this.novPaketButton);
         this.paketGroupBox.Controls.Add(this.pacientButton);
         this.paketGroupBox.Controls.Add(this.institucijaButton);
         this.paketGroupBox.Controls.Add(this.zdravnikButton);
         this.paketGroupBox.Controls.Add(this.zdravilaListBox);
         this.paketGroupBox.Controls.Add(this.zdraviloButton);
         this.paketGroupBox.Controls.Add(this.pripraviPaketButton);
         this.paketGroupBox.Controls.Add(this.prikaziPaketButton);
         this.paketGroupBox.Controls.Add(this.podpisiPaketButton);
         this.paketGroupBox.Controls.Add(this.oddajPaketButton);
         this.paketGroupBox.Controls.Add(this.razveljaviPaketButton);
         this.paketGroupBox.Controls.Add(this.zavrniPaketButton);
         this.paketGroupBox.Controls.Add(this.interakcijeButton);
         this.paketGroupBox.Location = new System.Drawing.Point(222, 12);
         this.paketGroupBox.Name = "paketGroupBox";
         this.paketGroupBox.Size = new System.Drawing.Size(200, 436);
         this.paketGroupBox.TabIndex = 1;
         this.paketGroupBox.TabStop = false;
         this.paketGroupBox.Text = "Paket receptov";
         // 
         // novaIzdajaButton
         // 
         this.novaIzdajaButton.Location = new System.Drawing.Point(10, 20);
         this.novaIzdajaButton.Name = "novaIzdajaButton";
         this.novaIzdajaButton.Size = new System.Drawing.Size(180, 23);
         this.novaIzdajaButton.TabIndex = 0;
         this.novaIzdajaButton.Text = "Nova izdaja";
         this.novaIzdajaButton.UseVisualStyleBackColor = true;
         this.novaIzdajaButton.Click += new System.EventHandler(this.novaIzdajaButton_Click);
         // 
         // farmacevtButton
         // 
         this.farmacevtButton.Location = new System.Drawing.Point(10, 49);
         this.farmacevtButton.Name = "farmacevtButton";
         this.farmacevtButton.Size = new System.Drawing.Size(180, 23);
         this.farmacevtButton.TabIndex = 1;
         this.farmacevtButton.Text = "Farmacevt...";
         this.farmacevtButton.UseVisualStyleBackColor = true;
         this.farmacevtButton.Click += new System.EventHandler(this.farmacevtButton_Click);
         // 
         // podatkiPredpisaButton
         // 
         this.podatkiPredpisaButton.Location = new System.Drawing.Point(10, 78);
         this.podatkiPredpisaButton.Name = "podatkiPredpisaButton";
         this.podatkiPredpisaButton.Size = new System.Drawing.Size(180, 23);
         this.podatkiPredpisaButton.TabIndex = 2;
         this.podatkiPredpisaButton.Text = "Brez e-recepta: podatki predpisa...";
         this.podatkiPredpisaButton.UseVisualStyleBackColor = true;
         this.podatkiPredpisaButton.Click += new System.EventHandler(this.podatkiPredpisaButton_Click);
         // 
         // pripraviIzdajoButton
         // 
         this.pripraviIzdajoButton.Location = new System.Drawing.Point(10, 107);
         this.pripraviIzdajoButton.Name = "pripraviIzdajoButton";
         this.pripraviIzdajoButton.Size = new System.Drawing.Size(180, 23);
         this.pripraviIzdajoButton.TabIndex = 3;
         this.pripraviIzdajoButton.Text = "Pripravi";
         this.pripraviIzdajoButton.UseVisualStyleBackColor = true;
         this.pripraviIzdajoButton.Click += new System.EventHandler(this.pripraviIzdajoButton_Click);
         // 
         // podpisiIzdajoButton
         // 
         this.podpisiIzdajoButton.Location = new System.Drawing.Point(10, 136);
         this.podpisiIzdajoButton.Name = "podpisiIzdajoButton";
         this.podpisiIzdajoButton.Size = new System.Drawing.Size(180, 23);
         this.podpisiIzdajoButton.TabIndex = 4;
         this.podpisiIzdajoButton.Text = "Podpiši in oddaj";
         this.podpisiIzdajoButton.UseVisualStyleBackColor = true;
         this.podpisiIzdajoButton.Click += new System.EventHandler(this.podpisiIzdajoButton_Click);
         // 
         // razveljaviIzdajoButton
         // 
         this.razveljaviIzdajoButton.Location = new System.Drawing.Point(10, 165);
         this.razveljaviIzdajoButton.Name = "razveljaviIzdajoButton";
         this.razveljaviIzdajoButton.Size = new System.Drawing.Size(180, 23);
         this.razveljaviIzdajoButton.TabIndex = 5;
         this.razveljaviIzdajoButton.Text = "Razveljavi";
         this.razveljaviIzdajoButton.UseVisualStyleBackColor = true;
         this.razveljaviIzdajoButton.Click += new System.EventHandler(this.razveljaviIzdajoButton_Click);
         // 
         // razlogLabel
         // 
         this.razlogLabel.AutoSize = true;
         this.razlogLabel.Location = new System.Drawing.Point(10, 194);
         this.razlogLabel.Name = "razlogLabel";
         this.razlogLabel.Size = new System.Drawing.Size(180, 13);
         this.razlogLabel.TabIndex = 6;
         this.razlogLabel.Text = "Razlog razveljavitve ali zavrnitve:";
         // 
         // razlogTextBox
         // 
         this.razlogTextBox.Location = new System.Drawing.Point(10, 213);
         this.razlogTextBox.Name = "razlogTextBox";
         this.razlogTextBox.Size = new System.Drawing.Size(180, 20);
         this.razlogTextBox.TabIndex = 7;
         // 
         // izdajaGroupBox
         // 
         this.izdajaGroupBox.Controls.Add(this.novaIzdajaButton);
         this.izdajaGroupBox.Controls.Add(this.farmacevtButton);
         this.izdajaGroupBox.Controls.Add(this.podatkiPredpisaButton);
         this.izdajaGroupBox.Controls.Add(this.pripraviIzdajoButton);
         this.izdajaGroupBox.Controls.Add(this.podpisiIzdajoButton);
         this.izdajaGroupBox.Controls.Add(this.razveljaviIzdajoButton);
         this.izdajaGroupBox.Controls.Add(this.razlogLabel);
         this.izdajaGroupBox.Controls.Add(this.razlogTextBox);
         this.izdajaGroupBox.Location = new System.Drawing.Point(432, 12);
         this.izdajaGroupBox.Name = "izdajaGroupBox";
         this.izdajaGroupBox.Size = new System.Drawing.Size(200, 245);
         this.izdajaGroupBox.TabIndex = 2;
         this.izdajaGroupBox.TabStop = false;
         this.izdajaGroupBox.Text = "Izdaja zdravil";
         // 
         // receptIdLabel
         // 
         this.receptIdLabel.AutoSize = true;
         this.receptIdLabel.Location = new System.Drawing.Point(10, 20);
         this.receptIdLabel.Name = "receptIdLabel";
         this.receptIdLabel.Size = new System.Drawing.Size(180, 13);
         this.receptIdLabel.TabIndex = 0;
         this.receptIdLabel.Text = "Id recepta:";
         // 
         // receptIdTextBox
         // 
         this.receptIdTextBox.Location = new System.Drawing.Point(10, 39);
         this.receptIdTextBox.Name = "receptIdTextBox";
         this.receptIdTextBox.Size = new System.Drawing.Size(180, 20);
         this.receptIdTextBox.TabIndex = 1;
         // 
         // prikaziReceptButton
         // 
         this.prikaziReceptButton.Location = new System.Drawing.Point(10, 65);
         this.prikaziReceptButton.Name = "prikaziReceptButton";
         this.prikaziReceptButton.Size = new System.Drawing.Size(180, 23);
         this.prikaziReceptButton.TabIndex = 2;
         this.prikaziReceptButton.Text = "Prikaži recept";
         this.prikaziReceptButton.UseVisualStyleBackColor = true;
         this.prikaziReceptButton.Click += new System.EventHandler(this.prikaziReceptButton_Click);
         // 
         // preveriPodpisButton
         // 
         this.preveriPodpisButton.Location = new System.Drawing.Point(10, 94);
         this.preveriPodpisButton.Name = "preveriPodpisButton";
         this.preveriPodpisButton.Size = new System.Drawing.Size(180, 23);
         this.preveriPodpisButton.TabIndex = 3;
         this.preveriPodpisButton.Text = "Preveri podpis iz datotek...";
         this.preveriPodpisButton.UseVisualStyleBackColor = true;
         this.preveriPodpisButton.Click += new System.EventHandler(this.preveriPodpisButton_Click);
         // 
         // pregledGroupBox
         // 
         this.pregledGroupBox.Controls.Add(this.receptIdLabel);
         this.pregledGroupBox.Controls.Add(this.receptIdTextBox);
         this.pregledGroupBox.Controls.Add(this.prikaziReceptButton);
         this.pregledGroupBox.Controls.Add(this.preveriPodpisButton);
         this.pregledGroupBox.Location = new System.Drawing.Point(642, 12);
         this.pregledGroupBox.Name = "pregledGroupBox";
         this.pregledGroupBox.Size = new System.Drawing.Size(200, 129);
         this.pregledGroupBox.TabIndex = 3;
         this.pregledGroupBox.TabStop = false;
         this.pregledGroupBox.Text = "Pregled";
         // 
         // rezultatTextBox
         // 
         this.rezultatTextBox.Location = new System.Drawing.Point(12, 456);
         this.rezultatTextBox.Multiline = true;
         this.rezultatTextBox.Name = "rezultatTextBox";
         this.rezultatTextBox.ReadOnly = true;
         this.rezultatTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
         this.rezultatTextBox.Size = new System.Drawing.Size(830, 160);
         this.rezultatTextBox.TabIndex = 4;
         // 
         // MainForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(852, 628);
         this.Controls.Add(this.prijavaGroupBox);
         this.Controls.Add(this.paketGroupBox);
         this.Controls.Add(this.izdajaGroupBox);
         this.Controls.Add(this.pregledGroupBox);
         this.Controls.Add(this.rezultatTextBox);
         this.Name = "MainForm";
         this.Text = "IK Recepti - testni odjemalec";
         this.prijavaGroupBox.ResumeLayout(false);
         this.prijavaGroupBox.PerformLayout();
         this.paketGroupBox.ResumeLayout(false);
         this.paketGroupBox.PerformLayout();
         this.izdajaGroupBox.ResumeLayout(false);
         this.izdajaGroupBox.PerformLayout();
         this.pregledGroupBox.ResumeLayout(false);
         this.pregledGroupBox.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion
   }
}
