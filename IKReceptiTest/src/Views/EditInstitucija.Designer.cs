namespace IKReceptiTest.Views
{
   partial class EditInstitucija
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.BindingSource paketReceptovBindingSource;
      private System.Windows.Forms.BindingSource naslovBindingSource;
      private System.Windows.Forms.TextBox idBPITextBox;
      private System.Windows.Forms.TextBox kodaLokacijeTextBox;
      private System.Windows.Forms.TextBox nazivTextBox;
      private System.Windows.Forms.TextBox spletnaStranURLTextBox;
      private System.Windows.Forms.TextBox telefonTextBox;
      private System.Windows.Forms.TextBox hisnaStevilkaTextBox;
      private System.Windows.Forms.TextBox ulicaTextBox;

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
         System.Windows.Forms.Label idBPILabel;
         System.Windows.Forms.Label kodaLokacijeLabel;
         System.Windows.Forms.Label nazivLabel;
         System.Windows.Forms.Label spletnaStranURLLabel;
         System.Windows.Forms.Label telefonLabel;
         System.Windows.Forms.Label hisnaStevilkaLabel;
         System.Windows.Forms.Label ulicaLabel;
         this.idBPITextBox = new System.Windows.Forms.TextBox();
         this.paketReceptovBindingSource = new System.Windows.Forms.BindingSource(this.components);
         this.naslovBindingSource = new System.Windows.Forms.BindingSource(this.components);
         this.kodaLokacijeTextBox = new System.Windows.Forms.TextBox();
         this.nazivTextBox = new System.Windows.Forms.TextBox();
         this.spletnaStranURLTextBox = new System.Windows.Forms.TextBox();
         this.telefonTextBox = new System.Windows.Forms.TextBox();
         this.hisnaStevilkaTextBox = new System.Windows.Forms.TextBox();
         this.ulicaTextBox = new System.Windows.Forms.TextBox();
         idBPILabel = new System.Windows.Forms.Label();
         kodaLokacijeLabel = new System.Windows.Forms.Label();
         nazivLabel = new System.Windows.Forms.Label();
         spletnaStranURLLabel = new System.Windows.Forms.Label();
         telefonLabel = new System.Windows.Forms.Label();
         hisnaStevilkaLabel = new System.Windows.Forms.Label();
         ulicaLabel = new System.Windows.Forms.Label();
         ((System.ComponentModel.ISupportInitialize)(this.paketReceptovBindingSource)).BeginInit();
         this.SuspendLayout();
         // 
         // idBPILabel
         // 
         idBPILabel.AutoSize = true;
         idBPILabel.Location = new System.Drawing.Point(38, 76);
         idBPILabel.Name = "idBPILabel";
         idBPILabel.Size = new System.Drawing.Size(39, 13);
         idBPILabel.TabIndex = 3;
         idBPILabel.Text = "Id BPI:";
         // 
         // idBPITextBox
         // 
         this.idBPITextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Institucija.IdBPI", true));
         this.idBPITextBox.Location = new System.Drawing.Point(143, 73);
         this.idBPITextBox.Name = "idBPITextBox";
         this.idBPITextBox.Size = new System.Drawing.Size(100, 20);
         this.idBPITextBox.TabIndex = 4;
         // 
         // paketReceptovBindingSource
         // 
         this.paketReceptovBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Dokumenti.PaketReceptov);
         this.naslovBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.EHealthBase.Naslov);
         // 
         // kodaLokacijeLabel
         // 
         kodaLokacijeLabel.AutoSize = true;
         kodaLokacijeLabel.Location = new System.Drawing.Point(38, 102);
         kodaLokacijeLabel.Name = "kodaLokacijeLabel";
         kodaLokacijeLabel.Size = new System.Drawing.Size(78, 13);
         kodaLokacijeLabel.TabIndex = 5;
         kodaLokacijeLabel.Text = "Koda Lokacije:";
         // 
         // kodaLokacijeTextBox
         // 
         this.kodaLokacijeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Institucija.KodaLokacije", true));
         this.kodaLokacijeTextBox.Location = new System.Drawing.Point(143, 99);
         this.kodaLokacijeTextBox.Name = "kodaLokacijeTextBox";
         this.kodaLokacijeTextBox.Size = new System.Drawing.Size(100, 20);
         this.kodaLokacijeTextBox.TabIndex = 6;
         // 
         // nazivLabel
         // 
         nazivLabel.AutoSize = true;
         nazivLabel.Location = new System.Drawing.Point(38, 128);
         nazivLabel.Name = "nazivLabel";
         nazivLabel.Size = new System.Drawing.Size(37, 13);
         nazivLabel.TabIndex = 7;
         nazivLabel.Text = "Naziv:";
         // 
         // nazivTextBox
         // 
         this.nazivTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Institucija.Naziv", true));
         this.nazivTextBox.Location = new System.Drawing.Point(143, 125);
         this.nazivTextBox.Name = "nazivTextBox";
         this.nazivTextBox.Size = new System.Drawing.Size(100, 20);
         this.nazivTextBox.TabIndex = 8;
         // 
         // spletnaStranURLLabel
         // 
         spletnaStranURLLabel.AutoSize = true;
         spletnaStranURLLabel.Location = new System.Drawing.Point(38, 154);
         spletnaStranURLLabel.Name = "spletnaStranURLLabel";
         spletnaStranURLLabel.Size = new System.Drawing.Size(99, 13);
         spletnaStranURLLabel.TabIndex = 9;
         spletnaStranURLLabel.Text = "Spletna Stran URL:";
         // 
         // spletnaStranURLTextBox
         // 
         this.spletnaStranURLTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Institucija.SpletnaStranURL", true));
         this.spletnaStranURLTextBox.Location = new System.Drawing.Point(143, 151);
         this.spletnaStranURLTextBox.Name = "spletnaStranURLTextBox";
         this.spletnaStranURLTextBox.Size = new System.Drawing.Size(100, 20);
         this.spletnaStranURLTextBox.TabIndex = 10;
         // 
         // telefonLabel
         // 
         telefonLabel.AutoSize = true;
         telefonLabel.Location = new System.Drawing.Point(38, 180);
         telefonLabel.Name = "telefonLabel";
         telefonLabel.Size = new System.Drawing.Size(46, 13);
         telefonLabel.TabIndex = 11;
         telefonLabel.Text = "Telefon:";
         // 
         // telefonTextBox
         // 
         this.telefonTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Institucija.Telefon", true));
         this.telefonTextBox.Location = new System.Drawing.Point(143, 177);
         this.telefonTextBox.Name = "telefonTextBox";
         this.telefonTextBox.Size = new System.Drawing.Size(100, 20);
         this.telefonTextBox.TabIndex = 12;
         // 
         // hisnaStevilkaLabel
         // 
         hisnaStevilkaLabel.AutoSize = true;
         hisnaStevilkaLabel.Location = new System.Drawing.Point(38, 240);
         hisnaStevilkaLabel.Name = "hisnaStevilkaLabel";
         hisnaStevilkaLabel.Size = new System.Drawing.Size(78, 13);
         hisnaStevilkaLabel.TabIndex = 13;
         hisnaStevilkaLabel.Text = "Hisna Stevilka:";
         // 
         // hisnaStevilkaTextBox
         // 
         this.hisnaStevilkaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.naslovBindingSource, "HisnaStevilka", true));
         this.hisnaStevilkaTextBox.Location = new System.Drawing.Point(122, 237);
         this.hisnaStevilkaTextBox.Name = "hisnaStevilkaTextBox";
         this.hisnaStevilkaTextBox.Size = new System.Drawing.Size(100, 20);
         this.hisnaStevilkaTextBox.TabIndex = 14;
         // 
         // ulicaLabel
         // 
         ulicaLabel.AutoSize = true;
         ulicaLabel.Location = new System.Drawing.Point(38, 266);
         ulicaLabel.Name = "ulicaLabel";
         ulicaLabel.Size = new System.Drawing.Size(34, 13);
         ulicaLabel.TabIndex = 15;
         ulicaLabel.Text = "Ulica:";
         // 
         // ulicaTextBox
         // 
         this.ulicaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.naslovBindingSource, "Ulica", true));
         this.ulicaTextBox.Location = new System.Drawing.Point(122, 263);
         this.ulicaTextBox.Name = "ulicaTextBox";
         this.ulicaTextBox.Size = new System.Drawing.Size(100, 20);
         this.ulicaTextBox.TabIndex = 16;
         // 
         // EditInstitucija
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(496, 392);
         this.Controls.Add(hisnaStevilkaLabel);
         this.Controls.Add(this.hisnaStevilkaTextBox);
         this.Controls.Add(ulicaLabel);
         this.Controls.Add(this.ulicaTextBox);
         this.Controls.Add(idBPILabel);
         this.Controls.Add(this.idBPITextBox);
         this.Controls.Add(kodaLokacijeLabel);
         this.Controls.Add(this.kodaLokacijeTextBox);
         this.Controls.Add(nazivLabel);
         this.Controls.Add(this.nazivTextBox);
         this.Controls.Add(spletnaStranURLLabel);
         this.Controls.Add(this.spletnaStranURLTextBox);
         this.Controls.Add(telefonLabel);
         this.Controls.Add(this.telefonTextBox);
         this.Name = "EditInstitucija";
         this.Text = "Podatki o instituciji";
         this.Controls.SetChildIndex(this.telefonTextBox, 0);
         this.Controls.SetChildIndex(telefonLabel, 0);
         this.Controls.SetChildIndex(this.spletnaStranURLTextBox, 0);
         this.Controls.SetChildIndex(spletnaStranURLLabel, 0);
         this.Controls.SetChildIndex(this.nazivTextBox, 0);
         this.Controls.SetChildIndex(nazivLabel, 0);
         this.Controls.SetChildIndex(this.kodaLokacijeTextBox, 0);
         this.Controls.SetChildIndex(kodaLokacijeLabel, 0);
         this.Controls.SetChildIndex(this.idBPITextBox, 0);
         this.Controls.SetChildIndex(idBPILabel, 0);
         this.Controls.SetChildIndex(this.ulicaTextBox, 0);
         this.Controls.SetChildIndex(ulicaLabel, 0);
         this.Controls.SetChildIndex(this.hisnaStevilkaTextBox, 0);
         this.Controls.SetChildIndex(hisnaStevilkaLabel, 0);
         ((System.ComponentModel.ISupportInitialize)(this.paketReceptovBindingSource)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion
   }
}
