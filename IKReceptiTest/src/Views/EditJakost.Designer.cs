namespace IKReceptiTest.Views
{
   partial class EditJakost
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.BindingSource jakostBindingSource;
      private System.Windows.Forms.TextBox eMImenovalcaTextBox;
      private System.Windows.Forms.TextBox eMStevcaTextBox;
      private System.Windows.Forms.TextBox imenovalecTextBox;
      private System.Windows.Forms.TextBox kodaEMImenovalcaTextBox;
      private System.Windows.Forms.TextBox kodaEMStevcaTextBox;
      private System.Windows.Forms.TextBox stevecTextBox;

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
         System.Windows.Forms.Label eMImenovalcaLabel;
         System.Windows.Forms.Label eMStevcaLabel;
         System.Windows.Forms.Label imenovalecLabel;
         System.Windows.Forms.Label kodaEMImenovalcaLabel;
         System.Windows.Forms.Label kodaEMStevcaLabel;
         System.Windows.Forms.Label stevecLabel;
         this.jakostBindingSource = new System.Windows.Forms.BindingSource(this.components);
         this.eMImenovalcaTextBox = new System.Windows.Forms.TextBox();
         this.eMStevcaTextBox = new System.Windows.Forms.TextBox();
         this.imenovalecTextBox = new System.Windows.Forms.TextBox();
         this.kodaEMImenovalcaTextBox = new System.Windows.Forms.TextBox();
         this.kodaEMStevcaTextBox = new System.Windows.Forms.TextBox();
         this.stevecTextBox = new System.Windows.Forms.TextBox();
         eMImenovalcaLabel = new System.Windows.Forms.Label();
         eMStevcaLabel = new System.Windows.Forms.Label();
         imenovalecLabel = new System.Windows.Forms.Label();
         kodaEMImenovalcaLabel = new System.Windows.Forms.Label();
         kodaEMStevcaLabel = new System.Windows.Forms.Label();
         stevecLabel = new System.Windows.Forms.Label();
         ((System.ComponentModel.ISupportInitialize)(this.jakostBindingSource)).BeginInit();
         this.SuspendLayout();
         // 
         // jakostBindingSource
         // 
         this.jakostBindingSource.DataSource = typeof(TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Jakost);
         // 
         // eMImenovalcaLabel
         // 
         eMImenovalcaLabel.AutoSize = true;
         eMImenovalcaLabel.Location = new System.Drawing.Point(28, 162);
         eMImenovalcaLabel.Name = "eMImenovalcaLabel";
         eMImenovalcaLabel.Size = new System.Drawing.Size(81, 13);
         eMImenovalcaLabel.TabIndex = 2;
         eMImenovalcaLabel.Text = "EMImenovalca:";
         // 
         // eMImenovalcaTextBox
         // 
         this.eMImenovalcaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jakostBindingSource, "EMImenovalca", true));
         this.eMImenovalcaTextBox.Location = new System.Drawing.Point(143, 159);
         this.eMImenovalcaTextBox.Name = "eMImenovalcaTextBox";
         this.eMImenovalcaTextBox.Size = new System.Drawing.Size(100, 20);
         this.eMImenovalcaTextBox.TabIndex = 3;
         // 
         // eMStevcaLabel
         // 
         eMStevcaLabel.AutoSize = true;
         eMStevcaLabel.Location = new System.Drawing.Point(28, 87);
         eMStevcaLabel.Name = "eMStevcaLabel";
         eMStevcaLabel.Size = new System.Drawing.Size(60, 13);
         eMStevcaLabel.TabIndex = 4;
         eMStevcaLabel.Text = "EMStevca:";
         // 
         // eMStevcaTextBox
         // 
         this.eMStevcaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jakostBindingSource, "EMStevca", true));
         this.eMStevcaTextBox.Location = new System.Drawing.Point(143, 84);
         this.eMStevcaTextBox.Name = "eMStevcaTextBox";
         this.eMStevcaTextBox.Size = new System.Drawing.Size(100, 20);
         this.eMStevcaTextBox.TabIndex = 5;
         // 
         // imenovalecLabel
         // 
         imenovalecLabel.AutoSize = true;
         imenovalecLabel.Location = new System.Drawing.Point(28, 111);
         imenovalecLabel.Name = "imenovalecLabel";
         imenovalecLabel.Size = new System.Drawing.Size(65, 13);
         imenovalecLabel.TabIndex = 6;
         imenovalecLabel.Text = "Imenovalec:";
         // 
         // imenovalecTextBox
         // 
         this.imenovalecTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jakostBindingSource, "Imenovalec", true));
         this.imenovalecTextBox.Location = new System.Drawing.Point(143, 108);
         this.imenovalecTextBox.Name = "imenovalecTextBox";
         this.imenovalecTextBox.Size = new System.Drawing.Size(100, 20);
         this.imenovalecTextBox.TabIndex = 7;
         // 
         // kodaEMImenovalcaLabel
         // 
         kodaEMImenovalcaLabel.AutoSize = true;
         kodaEMImenovalcaLabel.Location = new System.Drawing.Point(28, 136);
         kodaEMImenovalcaLabel.Name = "kodaEMImenovalcaLabel";
         kodaEMImenovalcaLabel.Size = new System.Drawing.Size(109, 13);
         kodaEMImenovalcaLabel.TabIndex = 8;
         kodaEMImenovalcaLabel.Text = "Koda EMImenovalca:";
         // 
         // kodaEMImenovalcaTextBox
         // 
         this.kodaEMImenovalcaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jakostBindingSource, "KodaEMImenovalca", true));
         this.kodaEMImenovalcaTextBox.Location = new System.Drawing.Point(143, 133);
         this.kodaEMImenovalcaTextBox.Name = "kodaEMImenovalcaTextBox";
         this.kodaEMImenovalcaTextBox.Size = new System.Drawing.Size(100, 20);
         this.kodaEMImenovalcaTextBox.TabIndex = 9;
         // 
         // kodaEMStevcaLabel
         // 
         kodaEMStevcaLabel.AutoSize = true;
         kodaEMStevcaLabel.Location = new System.Drawing.Point(28, 63);
         kodaEMStevcaLabel.Name = "kodaEMStevcaLabel";
         kodaEMStevcaLabel.Size = new System.Drawing.Size(88, 13);
         kodaEMStevcaLabel.TabIndex = 10;
         kodaEMStevcaLabel.Text = "Koda EMStevca:";
         // 
         // kodaEMStevcaTextBox
         // 
         this.kodaEMStevcaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jakostBindingSource, "KodaEMStevca", true));
         this.kodaEMStevcaTextBox.Location = new System.Drawing.Point(143, 60);
         this.kodaEMStevcaTextBox.Name = "kodaEMStevcaTextBox";
         this.kodaEMStevcaTextBox.Size = new System.Drawing.Size(100, 20);
         this.kodaEMStevcaTextBox.TabIndex = 11;
         // 
         // stevecLabel
         // 
         stevecLabel.AutoSize = true;
         stevecLabel.Location = new System.Drawing.Point(28, 39);
         stevecLabel.Name = "stevecLabel";
         stevecLabel.Size = new System.Drawing.Size(44, 13);
         stevecLabel.TabIndex = 12;
         stevecLabel.Text = "Stevec:";
         // 
         // stevecTextBox
         // 
         this.stevecTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.jakostBindingSource, "Stevec", true));
         this.stevecTextBox.Location = new System.Drawing.Point(143, 36);
         this.stevecTextBox.Name = "stevecTextBox";
         this.stevecTextBox.Size = new System.Drawing.Size(100, 20);
         this.stevecTextBox.TabIndex = 13;
         // 
         // EditJakost
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(496, 290);
         this.Controls.Add(eMImenovalcaLabel);
         this.Controls.Add(this.eMImenovalcaTextBox);
         this.Controls.Add(eMStevcaLabel);
         this.Controls.Add(this.eMStevcaTextBox);
         this.Controls.Add(imenovalecLabel);
         this.Controls.Add(this.imenovalecTextBox);
         this.Controls.Add(kodaEMImenovalcaLabel);
         this.Controls.Add(this.kodaEMImenovalcaTextBox);
         this.Controls.Add(kodaEMStevcaLabel);
         this.Controls.Add(this.kodaEMStevcaTextBox);
         this.Controls.Add(stevecLabel);
         this.Controls.Add(this.stevecTextBox);
         this.Name = "EditJakost";
         this.Text = "Jakost učinkovine";
         this.Controls.SetChildIndex(this.stevecTextBox, 0);
         this.Controls.SetChildIndex(stevecLabel, 0);
         this.Controls.SetChildIndex(this.kodaEMStevcaTextBox, 0);
         this.Controls.SetChildIndex(kodaEMStevcaLabel, 0);
         this.Controls.SetChildIndex(this.kodaEMImenovalcaTextBox, 0);
         this.Controls.SetChildIndex(kodaEMImenovalcaLabel, 0);
         this.Controls.SetChildIndex(this.imenovalecTextBox, 0);
         this.Controls.SetChildIndex(imenovalecLabel, 0);
         this.Controls.SetChildIndex(this.eMStevcaTextBox, 0);
         this.Controls.SetChildIndex(eMStevcaLabel, 0);
         this.Controls.SetChildIndex(this.eMImenovalcaTextBox, 0);
         this.Controls.SetChildIndex(eMImenovalcaLabel, 0);
         ((System.ComponentModel.ISupportInitialize)(this.jakostBindingSource)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion
   }
}
