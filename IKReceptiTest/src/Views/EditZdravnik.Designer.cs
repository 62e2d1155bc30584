namespace IKReceptiTest.Views
{
   partial class EditZdravnik
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.BindingSource paketReceptovBindingSource;
      private System.Windows.Forms.TextBox emailTextBox;
      private System.Windows.Forms.TextBox idBPITextBox;
      private System.Windows.Forms.TextBox imeTextBox;
      private System.Windows.Forms.TextBox predponaTextBox;
      private System.Windows.Forms.TextBox priimekTextBox;
      private System.Windows.Forms.TextBox priponaTextBox;
      private System.Windows.Forms.TextBox telefonTextBox;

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
         System.Windows.Forms.Label emailLabel;
         System.Windows.Forms.Label idBPILabel;
         System.Windows.Forms.Label imeLabel;
         System.Windows.Forms.Label predponaLabel;
         System.Windows.Forms.Label priimekLabel;
         System.Windows.Forms.Label priponaLabel;
         System.Windows.Forms.Label telefonLabel;
         this.emailTextBox = new System.Windows.Forms.TextBox();
         this.idBPITextBox = new System.Windows.Forms.TextBox();
         this.imeTextBox = new System.Windows.Forms.TextBox();
         this.predponaTextBox = new System.Windows.Forms.TextBox();
         this.priimekTextBox = new System.Windows.Forms.TextBox();
         this.priponaTextBox = new System.Windows.Forms.TextBox();
         this.telefonTextBox = new System.Windows.Forms.TextBox();
         this.paketReceptovBindingSource = new System.Windows.Forms.BindingSource(this.components);
         emailLabel = new System.Windows.Forms.Label();
         idBPILabel = new System.Windows.Forms.Label();
         imeLabel = new System.Windows.Forms.Label();
         predponaLabel = new System.Windows.Forms.Label();
         priimekLabel = new System.Windows.Forms.Label();
         priponaLabel = new System.Windows.Forms.Label();
         telefonLabel = new System.Windows.Forms.Label();
         ((System.ComponentModel.ISupportInitialize)(this.paketReceptovBindingSource)).BeginInit();
         this.SuspendLayout();
         // 
         // emailLabel
         // 
         emailLabel.AutoSize = true;
         emailLabel.Location = new System.Drawing.Point(29, 33);
         emailLabel.Name = "emailLabel";
         emailLabel.Size = new System.Drawing.Size(35, 13);
         emailLabel.TabIndex = 2;
         emailLabel.Text = "Email:";
         // 
         // emailTextBox
         // 
         this.emailTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Zdravnik.Email", true));
         this.emailTextBox.Location = new System.Drawing.Point(91, 30);
         this.emailTextBox.Name = "emailTextBox";
         this.emailTextBox.Size = new System.Drawing.Size(100, 20);
         this.emailTextBox.TabIndex = 3;
         // 
         // idBPILabel
         // 
         idBPILabel.AutoSize = true;
         idBPILabel.Location = new System.Drawing.Point(29, 59);
         idBPILabel.Name = "idBPILabel";
         idBPILabel.Size = new System.Drawing.Size(39, 13);
         idBPILabel.TabIndex = 4;
         idBPILabel.Text = "Id BPI:";
         // 
         // idBPITextBox
         // 
         this.idBPITextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Zdravnik.IdBPI", true));
         this.idBPITextBox.Location = new System.Drawing.Point(91, 56);
         this.idBPITextBox.Name = "idBPITextBox";
         this.idBPITextBox.Size = new System.Drawing.Size(100, 20);
         this.idBPITextBox.TabIndex = 5;
         // 
         // imeLabel
         // 
         imeLabel.AutoSize = true;
         imeLabel.Location = new System.Drawing.Point(29, 85);
         imeLabel.Name = "imeLabel";
         imeLabel.Size = new System.Drawing.Size(27, 13);
         imeLabel.TabIndex = 6;
         imeLabel.Text = "Ime:";
         // 
         // imeTextBox
         // 
         this.imeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Zdravnik.Ime", true));
         this.imeTextBox.Location = new System.Drawing.Point(91, 82);
         this.imeTextBox.Name = "imeTextBox";
         this.imeTextBox.Size = new System.Drawing.Size(100, 20);
         this.imeTextBox.TabIndex = 7;
         // 
         // predponaLabel
         // 
         predponaLabel.AutoSize = true;
         predponaLabel.Location = new System.Drawing.Point(29, 111);
         predponaLabel.Name = "predponaLabel";
         predponaLabel.Size = new System.Drawing.Size(56, 13);
         predponaLabel.TabIndex = 8;
         predponaLabel.Text = "Predpona:";
         // 
         // predponaTextBox
         // 
         this.predponaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Zdravnik.Predpona", true));
         this.predponaTextBox.Location = new System.Drawing.Point(91, 108);
         this.predponaTextBox.Name = "predponaTextBox";
         this.predponaTextBox.Size = new System.Drawing.Size(100, 20);
         this.predponaTextBox.TabIndex = 9;
         // 
         // priimekLabel
         // 
         priimekLabel.AutoSize = true;
         priimekLabel.Location = new System.Drawing.Point(29, 137);
         priimekLabel.Name = "priimekLabel";
         priimekLabel.Size = new System.Drawing.Size(44, 13);
         priimekLabel.TabIndex = 10;
         priimekLabel.Text = "Priimek:";
         // 
         // priimekTextBox
         // 
         this.priimekTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Zdravnik.Priimek", true));
         this.priimekTextBox.Location = new System.Drawing.Point(91, 134);
         this.priimekTextBox.Name = "priimekTextBox";
         this.priimekTextBox.Size = new System.Drawing.Size(100, 20);
         this.priimekTextBox.TabIndex = 11;
         // 
         // priponaLabel
         // 
         priponaLabel.AutoSize = true;
         priponaLabel.Location = new System.Drawing.Point(29, 163);
         priponaLabel.Name = "priponaLabel";
         priponaLabel.Size = new System.Drawing.Size(46, 13);
         priponaLabel.TabIndex = 12;
         priponaLabel.Text = "Pripona:";
         // 
         // priponaTextBox
         // 
         this.priponaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Zdravnik.Pripona", true));
         this.priponaTextBox.Location = new System.Drawing.Point(91, 160);
         this.priponaTextBox.Name = "priponaTextBox";
         this.priponaTextBox.Size = new System.Drawing.Size(100, 20);
         this.priponaTextBox.TabIndex = 13;
         // 
         // telefonLabel
         // 
         telefonLabel.AutoSize = true;
         telefonLabel.Location = new System.Drawing.Point(29, 189);
         telefonLabel.Name = "telefonLabel";
         telefonLabel.Size = new System.Drawing.Size(46, 13);
         telefonLabel.TabIndex = 14;
         telefonLabel.Text = "Telefon:";
         // 
         // telefonTextBox
         // 
         this.telefonTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.paketReceptovBindingSource, "Zdravnik.Telefon", true));
         this.telefonTextBox.Location = new System.Drawing.Point(91, 186);
         this.telefonTextBox.Name = "telefonTextBox";
         this.telefonTextBox.Size = new System.Drawing.Size(100, 20);
         this.telefonTextBox.TabIndex = 15;
         // 
         // paketReceptovBindingSource
         // 
         this.paketReceptovBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Dokumenti.PaketReceptov);
         // 
         // EditZdravnik
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(496, 392);
         this.Controls.Add(emailLabel);
         this.Controls.Add(this.emailTextBox);
         this.Controls.Add(idBPILabel);
         this.Controls.Add(this.idBPITextBox);
         this.Controls.Add(imeLabel);
         this.Controls.Add(this.imeTextBox);
         this.Controls.Add(predponaLabel);
         this.Controls.Add(this.predponaTextBox);
         this.Controls.Add(priimekLabel);
         this.Controls.Add(this.priimekTextBox);
         this.Controls.Add(priponaLabel);
         this.Controls.Add(this.priponaTextBox);
         this.Controls.Add(telefonLabel);
         this.Controls.Add(this.telefonTextBox);
         this.Name = "EditZdravnik";
         this.Text = "Podatki o zdravniku";
         this.Controls.SetChildIndex(this.telefonTextBox, 0);
         this.Controls.SetChildIndex(telefonLabel, 0);
         this.Controls.SetChildIndex(this.priponaTextBox, 0);
         this.Controls.SetChildIndex(priponaLabel, 0);
         this.Controls.SetChildIndex(this.priimekTextBox, 0);
         this.Controls.SetChildIndex(priimekLabel, 0);
         this.Controls.SetChildIndex(this.predponaTextBox, 0);
         this.Controls.SetChildIndex(predponaLabel, 0);
         this.Controls.SetChildIndex(this.imeTextBox, 0);
         this.Controls.SetChildIndex(imeLabel, 0);
         this.Controls.SetChildIndex(this.idBPITextBox, 0);
         this.Controls.SetChildIndex(idBPILabel, 0);
         this.Controls.SetChildIndex(this.emailTextBox, 0);
         this.Controls.SetChildIndex(emailLabel, 0);
         ((System.ComponentModel.ISupportInitialize)(this.paketReceptovBindingSource)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion
   }
}
