/*
 * Lets the user edit the pharmacist data held in an IzdajaZdravila, with the text boxes writing
 * straight into its Farmacevt through the binding source; cancelling restores a saved copy.
 */
using System.Windows.Forms;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using IKReceptiTest.Helpers;

namespace IKReceptiTest.Views
{
   public partial class EditFarmacevt : EditBaseForm
   {
      private string farmacevtSerialized;
   
      public EditFarmacevt()
      {
         InitializeComponent();
      }

      public void Initialize(IzdajaZdravila izdajaZdravila)
      {
         this.izdajaZdravilaBindingSource.DataSource = izdajaZdravila;
         // Saves the pharmacist's state before any edits, so it must be taken after binding and
         // before the form is shown.
         this.farmacevtSerialized = SerializationHelper.Serialize(izdajaZdravila.Farmacevt);
      }

      /// <summary>
      /// Assumes Initialize ran first; swaps in a fresh Farmacevt rebuilt from the saved copy.
      /// </summary>
      protected override void OnCancel()
      {
         (this.izdajaZdravilaBindingSource.DataSource as IzdajaZdravila).Farmacevt = SerializationHelper.Deserialize<Farmacevt>(this.farmacevtSerialized);
      }
   }
}
