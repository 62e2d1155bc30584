namespace IKReceptiTest.Views
{
    partial class EditZdravilo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.farmacevtskaOblikaTextBox = new System.Windows.Forms.TextBox();
            this.zdraviloBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kratkoPoimenovanjeZdravilaTextBox = new System.Windows.Forms.TextBox();
            this.nacionalnaSifraTextBox = new System.Windows.Forms.TextBox();
            this.poimenovanjeZdravilaTextBox = new System.Windows.Forms.TextBox();
            this.nazivTextBox = new System.Windows.Forms.TextBox();
            this.recepturaTextBox = new System.Windows.Forms.TextBox();
            this.sifraTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dodajUcinkovinoButton = new System.Windows.Forms.Button();
            this.odstraniUcinkovinoButton = new System.Windows.Forms.Button();
            this.ucinkovineBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ucinkovineDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewLinkColumn();
            this.farmacevtskaOblikaKodaTextBox = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Label farmacevtskaOblikaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label kratkoPoimenovanjeZdravilaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nacionalnaSifraLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label poimenovanjeZdravilaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label nazivLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label recepturaLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label sifraLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.zdraviloBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // farmacevtskaOblikaTextBox
            // 
            this.farmacevtskaOblikaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "FarmacevtskaOblikaNaziv", true));
            this.farmacevtskaOblikaTextBox.Location = new System.Drawing.Point(282, 31);
            this.farmacevtskaOblikaTextBox.Name = "farmacevtskaOblikaTextBox";
            this.farmacevtskaOblikaTextBox.Size = new System.Drawing.Size(100, 20);
            this.farmacevtskaOblikaTextBox.TabIndex = 3;
            // 
            // zdraviloBindingSource
            // 
            this.zdraviloBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Zdravilo);
            // 
            // kratkoPoimenovanjeZdravilaTextBox
            // 
            this.kratkoPoimenovanjeZdravilaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "KratkoPoimenovanjeZdravila", true));
            this.kratkoPoimenovanjeZdravilaTextBox.Location = new System.Drawing.Point(214, 58);
            this.kratkoPoimenovanjeZdravilaTextBox.Name = "kratkoPoimenovanjeZdravilaTextBox";
            this.kratkoPoimenovanjeZdravilaTextBox.Size = new System.Drawing.Size(100, 20);
            this.kratkoPoimenovanjeZdravilaTextBox.TabIndex = 7;
            // 
            // nacionalnaSifraTextBox
            // 
            this.nacionalnaSifraTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "NacionalnaSifra", true));
            this.nacionalnaSifraTextBox.Location = new System.Drawing.Point(214, 84);
            this.nacionalnaSifraTextBox.Name = "nacionalnaSifraTextBox";
            this.nacionalnaSifraTextBox.Size = new System.Drawing.Size(100, 20);
            this.nacionalnaSifraTextBox.TabIndex = 9;
            // 
            // poimenovanjeZdravilaTextBox
            // 
            this.poimenovanjeZdravilaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "PoimenovanjeZdravila", true));
            this.poimenovanjeZdravilaTextBox.Location = new System.Drawing.Point(214, 110);
            this.poimenovanjeZdravilaTextBox.Name = "poimenovanjeZdravilaTextBox";
            this.poimenovanjeZdravilaTextBox.Size = new System.Drawing.Size(100, 20);
            this.poimenovanjeZdravilaTextBox.TabIndex = 15;
            // 
            // nazivTextBox
            // 
            this.nazivTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "MagistralniPripravek.Naziv", true));
            this.nazivTextBox.Location = new System.Drawing.Point(86, 174);
            this.nazivTextBox.Name = "nazivTextBox";
            this.nazivTextBox.Size = new System.Drawing.Size(221, 20);
            this.nazivTextBox.TabIndex = 16;
            // 
            // recepturaTextBox
            // 
            this.recepturaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "MagistralniPripravek.Receptura", true));
            this.recepturaTextBox.Location = new System.Drawing.Point(86, 200);
            this.recepturaTextBox.Multiline = true;
            this.recepturaTextBox.Name = "recepturaTextBox";
            this.recepturaTextBox.Size = new System.Drawing.Size(221, 48);
            this.recepturaTextBox.TabIndex = 18;
            // 
            // sifraTextBox
            // 
            this.sifraTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "MagistralniPripravek.Sifra", true));
            this.sifraTextBox.Location = new System.Drawing.Point(86, 254);
            this.sifraTextBox.Name = "sifraTextBox";
            this.sifraTextBox.Size = new System.Drawing.Size(100, 20);
            this.sifraTextBox.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 153);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(216, 13);
            this.label1.TabIndex = 22;
            this.label1.Text = "PODATKI MAGISTRALNEGA PRIPRAVKA:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 305);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "UČINKOVINE:";
            // 
            // dodajUcinkovinoButton
            // 
            this.dodajUcinkovinoButton.Location = new System.Drawing.Point(21, 492);
            this.dodajUcinkovinoButton.Name = "dodajUcinkovinoButton";
            this.dodajUcinkovinoButton.Size = new System.Drawing.Size(75, 23);
            this.dodajUcinkovinoButton.TabIndex = 24;
            this.dodajUcinkovinoButton.Text = "Dodaj";
            this.dodajUcinkovinoButton.UseVisualStyleBackColor = true;
            this.dodajUcinkovinoButton.Click += new System.EventHandler(this.dodajUcinkovinoButton_Click);
            // 
            // odstraniUcinkovinoButton
            // 
            this.odstraniUcinkovinoButton.Location = new System.Drawing.Point(102, 492);
            this.odstraniUcinkovinoButton.Name = "odstraniUcinkovinoButton";
            this.odstraniUcinkovinoButton.Size = new System.Drawing.Size(75, 23);
            this.odstraniUcinkovinoButton.TabIndex = 25;
            this.odstraniUcinkovinoButton.Text = "Odstrani";
            this.odstraniUcinkovinoButton.UseVisualStyleBackColor = true;
            this.odstraniUcinkovinoButton.Click += new System.EventHandler(this.odstraniUcinkovinoButton_Click);
            // 
            // ucinkovineBindingSource
            // 
            this.ucinkovineBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Ucinkovina);
            // 
            // ucinkovineDataGridView
            // 
            this.ucinkovineDataGridView.AllowUserToAddRows = false;
            this.ucinkovineDataGridView.AllowUserToDeleteRows = false;
            this.ucinkovineDataGridView.AutoGenerateColumns = false;
            this.ucinkovineDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ucinkovineDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            this.ucinkovineDataGridView.DataSource = this.ucinkovineBindingSource;
            this.ucinkovineDataGridView.Location = new System.Drawing.Point(21, 321);
            this.ucinkovineDataGridView.Name = "ucinkovineDataGridView";
            this.ucinkovineDataGridView.Size = new System.Drawing.Size(376, 165);
            this.ucinkovineDataGridView.TabIndex = 25;
            this.ucinkovineDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ucinkovineDataGridView_CellContentClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Sifra";
            this.dataGridViewTextBoxColumn1.HeaderText = "Sifra";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Naziv";
            this.dataGridViewTextBoxColumn2.HeaderText = "Naziv";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Jakost";
            this.dataGridViewTextBoxColumn3.HeaderText = "Jakost";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // farmacevtskaOblikaKodaTextBox
            // 
            this.farmacevtskaOblikaKodaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.zdraviloBindingSource, "FarmacevtskaOblikaKoda", true));
            this.farmacevtskaOblikaKodaTextBox.Location = new System.Drawing.Point(214, 31);
            this.farmacevtskaOblikaKodaTextBox.Name = "farmacevtskaOblikaKodaTextBox";
            this.farmacevtskaOblikaKodaTextBox.Size = new System.Drawing.Size(62, 20);
            this.farmacevtskaOblikaKodaTextBox.TabIndex = 26;
            // 
            // farmacevtskaOblikaLabel
            // 
            farmacevtskaOblikaLabel.AutoSize = true;
            farmacevtskaOblikaLabel.Location = new System.Drawing.Point(20, 31);
            farmacevtskaOblikaLabel.Name = "farmacevtskaOblikaLabel";
            farmacevtskaOblikaLabel.Size = new System.Drawing.Size(110, 13);
            farmacevtskaOblikaLabel.TabIndex = 2;
            farmacevtskaOblikaLabel.Text = "Farmacevtska Oblika:";
            // 
            // kratkoPoimenovanjeZdravilaLabel
            // 
            kratkoPoimenovanjeZdravilaLabel.AutoSize = true;
            kratkoPoimenovanjeZdravilaLabel.Location = new System.Drawing.Point(20, 61);
            kratkoPoimenovanjeZdravilaLabel.Name = "kratkoPoimenovanjeZdravilaLabel";
            kratkoPoimenovanjeZdravilaLabel.Size = new System.Drawing.Size(152, 13);
            kratkoPoimenovanjeZdravilaLabel.TabIndex = 6;
            kratkoPoimenovanjeZdravilaLabel.Text = "Kratko Poimenovanje Zdravila:";
            // 
            // nacionalnaSifraLabel
            // 
            nacionalnaSifraLabel.AutoSize = true;
            nacionalnaSifraLabel.Location = new System.Drawing.Point(20, 87);
            nacionalnaSifraLabel.Name = "nacionalnaSifraLabel";
            nacionalnaSifraLabel.Size = new System.Drawing.Size(88, 13);
            nacionalnaSifraLabel.TabIndex = 8;
            nacionalnaSifraLabel.Text = "Nacionalna Sifra:";
            // 
            // poimenovanjeZdravilaLabel
            // 
            poimenovanjeZdravilaLabel.AutoSize = true;
            poimenovanjeZdravilaLabel.Location = new System.Drawing.Point(20, 113);
            poimenovanjeZdravilaLabel.Name = "poimenovanjeZdravilaLabel";
            poimenovanjeZdravilaLabel.Size = new System.Drawing.Size(118, 13);
            poimenovanjeZdravilaLabel.TabIndex = 14;
            poimenovanjeZdravilaLabel.Text = "Poimenovanje Zdravila:";
            // 
            // nazivLabel
            // 
            nazivLabel.AutoSize = true;
            nazivLabel.Location = new System.Drawing.Point(20, 177);
            nazivLabel.Name = "nazivLabel";
            nazivLabel.Size = new System.Drawing.Size(37, 13);
            nazivLabel.TabIndex = 15;
            nazivLabel.Text = "Naziv:";
            // 
            // recepturaLabel
            // 
            recepturaLabel.AutoSize = true;
            recepturaLabel.Location = new System.Drawing.Point(20, 203);
            recepturaLabel.Name = "recepturaLabel";
            recepturaLabel.Size = new System.Drawing.Size(60, 13);
            recepturaLabel.TabIndex = 17;
            recepturaLabel.Text = "Receptura:";
            // 
            // sifraLabel
            // 
            sifraLabel.AutoSize = true;
            sifraLabel.Location = new System.Drawing.Point(20, 257);
            sifraLabel.Name = "sifraLabel";
            sifraLabel.Size = new System.Drawing.Size(31, 13);
            sifraLabel.TabIndex = 19;
            sifraLabel.Text = "Šifra:";
            // 
            // EditZdravilo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(591, 598);
            this.Controls.Add(this.farmacevtskaOblikaKodaTextBox);
            this.Controls.Add(this.ucinkovineDataGridView);
            this.Controls.Add(this.odstraniUcinkovinoButton);
            this.Controls.Add(this.dodajUcinkovinoButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(nazivLabel);
            this.Controls.Add(this.nazivTextBox);
            this.Controls.Add(recepturaLabel);
            this.Controls.Add(this.recepturaTextBox);
            this.Controls.Add(sifraLabel);
            this.Controls.Add(this.sifraTextBox);
            this.Controls.Add(farmacevtskaOblikaLabel);
            this.Controls.Add(this.farmacevtskaOblikaTextBox);
            this.Controls.Add(kratkoPoimenovanjeZdravilaLabel);
            this.Controls.Add(this.kratkoPoimenovanjeZdravilaTextBox);
            this.Controls.Add(nacionalnaSifraLabel);
            this.Controls.Add(this.nacionalnaSifraTextBox);
            this.Controls.Add(poimenovanjeZdravilaLabel);
            this.Controls.Add(this.poimenovanjeZdravilaTextBox);
            this.Name = "EditZdravilo";
            this.Text = "Podatki o zdravilu";
            this.Controls.SetChildIndex(this.poimenovanjeZdravilaTextBox, 0);
            this.Controls.SetChildIndex(poimenovanjeZdravilaLabel, 0);
            this.Controls.SetChildIndex(this.nacionalnaSifraTextBox, 0);
            this.Controls.SetChildIndex(nacionalnaSifraLabel, 0);
            this.Controls.SetChildIndex(this.kratkoPoimenovanjeZdravilaTextBox, 0);
            this.Controls.SetChildIndex(kratkoPoimenovanjeZdravilaLabel, 0);
            this.Controls.SetChildIndex(this.farmacevtskaOblikaTextBox, 0);
            this.Controls.SetChildIndex(farmacevtskaOblikaLabel, 0);
            this.Controls.SetChildIndex(this.sifraTextBox, 0);
            this.Controls.SetChildIndex(sifraLabel, 0);
            this.Controls.SetChildIndex(this.recepturaTextBox, 0);
            this.Controls.SetChildIndex(recepturaLabel, 0);
            this.Controls.SetChildIndex(this.nazivTextBox, 0);
            this.Controls.SetChildIndex(nazivLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.dodajUcinkovinoButton, 0);
            this.Controls.SetChildIndex(this.odstraniUcinkovinoButton, 0);
            this.Controls.SetChildIndex(this.ucinkovineDataGridView, 0);
            this.Controls.SetChildIndex(this.farmacevtskaOblikaKodaTextBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.zdraviloBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucinkovineDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.BindingSource zdraviloBindingSource;
        private System.Windows.Forms.TextBox farmacevtskaOblikaTextBox;
        private System.Windows.Forms.TextBox kratkoPoimenovanjeZdravilaTextBox;
        private System.Windows.Forms.TextBox nacionalnaSifraTextBox;
        private System.Windows.Forms.TextBox poimenovanjeZdravilaTextBox;
        private System.Windows.Forms.TextBox nazivTextBox;
        private System.Windows.Forms.TextBox recepturaTextBox;
        private System.Windows.Forms.TextBox sifraTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button dodajUcinkovinoButton;
        private System.Windows.Forms.Button odstraniUcinkovinoButton;
        private System.Windows.Forms.BindingSource ucinkovineBindingSource;
        private System.Windows.Forms.DataGridView ucinkovineDataGridView;
        private System.Windows.Forms.TextBox farmacevtskaOblikaKodaTextBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewTextBoxColumn3;
    }
}
