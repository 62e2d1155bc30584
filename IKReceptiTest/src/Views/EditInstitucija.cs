/*
 * Lets the user edit the institution data of a PaketReceptov, binding its fields and its address
 * as two separate sources, and restores the saved institution on cancel.
 */
using System.Windows.Forms;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using IKReceptiTest.Helpers;
using TALRITIX.eHealth.IK.Model.EHealthBase;

namespace IKReceptiTest.Views
{
   public partial class EditInstitucija : EditBaseForm
   {
      private string institucijaSerialized;
   
      public EditInstitucija()
      {
         InitializeComponent();
      }

      public void Initialize(PaketReceptov paketReceptov)
      {
         this.paketReceptovBindingSource.DataSource = paketReceptov;
         // The address boxes bind to this Naslov object itself, not through a path from the
         // package, so they follow only this object.
         this.naslovBindingSource.DataSource = paketReceptov.Institucija.Naslov;
         // Requires a non-null Institucija; the serialized copy is the state that OnCancel
         // restores.
         this.institucijaSerialized = SerializationHelper.Serialize(paketReceptov.Institucija);
      }

      /// <summary>
      /// Replaces the whole Institucija with a copy rebuilt from the snapshot taken in Initialize.
      /// </summary>
      protected override void OnCancel()
      {
         (this.paketReceptovBindingSource.DataSource as PaketReceptov).Institucija = SerializationHelper.Deserialize<Institucija>(this.institucijaSerialized);
      }
   }
}
