/*
 * Lets the user edit a Jakost, with the text boxes bound to it writing changes straight into that
 * object.
 */
using System.Windows.Forms;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;

namespace IKReceptiTest.Views
{
   public partial class EditJakost : EditBaseForm
   {
      private Jakost jakost;

      public EditJakost()
      {
         InitializeComponent();
      }

      public void Initialize(ref Jakost jakost)
      {
         this.jakostBindingSource.DataSource = jakost;
         // The field keeps the same object the boxes edit.
         this.jakost = jakost;
      }
   }
}
