/*
 * Handles the ingredient grid: adding and removing entries rebuilds the stored zdravilo's
 * Ucinkovine array and rebinds it, and clicking a strength cell edits that row's Jakost in a modal
 * EditJakost dialog. All three handlers read the zdravilo field, so Initialize must run first.
 */
namespace IKReceptiTest.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using TALRITIX.eHealth.IK.Model.Enum;
    using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

    partial class EditZdravilo
    {
        /// <summary>
        /// Set only at the end of Initialize; the handlers below read it and replace its Ucinkovine
        /// array.
        /// </summary>
        private TALRITIX.eHealth.IK.Model.Recepti.Zdravila.Zdravilo zdravilo;

        private void dodajUcinkovinoButton_Click(object sender, EventArgs e)
        {
            // The array is rebuilt as a list and reassigned, then given to the grid's binding source
            // so the grid sees the new length.
            List<Ucinkovina> ucinkovine = this.zdravilo.Ucinkovine.ToList();
            // The new entry gets a placeholder name and an empty Jakost, so its strength cell has
            // an object to open.
            ucinkovine.Add(new Ucinkovina() { Naziv = "Nova učinkovina", Jakost = new Jakost() });

            this.zdravilo.Ucinkovine = ucinkovine.ToArray();

            ucinkovineBindingSource.DataSource = this.zdravilo.Ucinkovine;
        }

        private void odstraniUcinkovinoButton_Click(object sender, EventArgs e)
        {
            if (this.ucinkovineDataGridView.SelectedRows.Count > 0)
            {
                // Only the first selected row is removed; Remove finds it by comparing against the
                // bound object.
                Ucinkovina ucinkovina = this.ucinkovineDataGridView.SelectedRows[0].DataBoundItem as Ucinkovina;

                List<Ucinkovina> ucinkovine = this.zdravilo.Ucinkovine.ToList();
                ucinkovine.Remove(ucinkovina);

                this.zdravilo.Ucinkovine = ucinkovine.ToArray();
                ucinkovineBindingSource.DataSource = this.zdravilo.Ucinkovine;
            }
        }

        private void ucinkovineDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1; only the Jakost link column opens the editor.
            if (e.RowIndex >= 0 && e.ColumnIndex == this.dataGridViewTextBoxColumn3.Index)
            {
                Jakost jakost = (this.ucinkovineDataGridView[e.ColumnIndex, e.RowIndex].Value as Jakost);

                // Ponastavitevna prvo stanje, da se preverja pri zapiranju
                // ali je v resnici bila kaj spremenjena stara vrednost.
                var jakostOriginal = IKReceptiTest.Helpers.SerializationHelper.Serialize<Jakost>(jakost);

                var editJakost = new EditJakost();
                editJakost.Initialize(ref jakost);
                // On Cancel the row's Jakost is replaced by a copy rebuilt from the snapshot taken
                // before the dialog, dropping changes made to the passed object.
                if (editJakost.ShowDialog() == DialogResult.Cancel) 
                    (this.ucinkovineDataGridView.Rows[e.RowIndex].DataBoundItem as Ucinkovina).Jakost = IKReceptiTest.Helpers.SerializationHelper.Deserialize<Jakost>(jakostOriginal);
                // Refresh makes the grid redraw the edited or restored strength.
                ucinkovineBindingSource.CurrencyManager.Refresh();
            }
        }
    }
}
