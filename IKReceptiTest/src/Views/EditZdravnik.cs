using System.Windows.Forms;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using IKReceptiTest.Helpers;

namespace IKReceptiTest.Views
{
   public partial class EditZdravnik : EditBaseForm
   {
      private string zdravnikSerialized;
   
      public EditZdravnik()
      {
         InitializeComponent();
      }

      public void Initialize(PaketReceptov paketReceptov)
      {
         this.paketReceptovBindingSource.DataSource = paketReceptov;
         // Snapshot is taken before any editing, because the bindings write each edit straight
         // into paketReceptov.Zdravnik.
         this.zdravnikSerialized = SerializationHelper.Serialize(paketReceptov.Zdravnik);
      }

      /// <summary>
      /// Puts back a new Zdravnik rebuilt from the snapshot. Initialize must run first, or the
      /// cast yields null.
      /// </summary>
      protected override void OnCancel()
      {
         (this.paketReceptovBindingSource.DataSource as PaketReceptov).Zdravnik = SerializationHelper.Deserialize<Zdravnik>(this.zdravnikSerialized);
      }
   }
}
