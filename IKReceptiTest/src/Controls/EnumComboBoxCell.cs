/*
 * Grid cell that edits an enum value through the custom combo box editing control and shows the
 * value's description text when it is not being edited. When editing starts, the cell resets the
 * shared editing control, binds it to the row's bound item under the column's data property, and
 * then pushes the current cell value in so the control can build its item list.
 */
using System;
using System.Windows.Forms;
using IKReceptiTest.Helpers;

namespace IKReceptiTest.Controls
{
    public class EnumComboBoxCell : DataGridViewTextBoxCell
    {
        public EnumComboBoxCell()
            : base()
        {
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // A row index below zero skips all setup; otherwise the editing control is cast to the
            // type that EditType returns.
            if (rowIndex >= 0)
            {
                EnumComboBoxControl ctl = this.DataGridView.EditingControl as EnumComboBoxControl;

                ctl.Clear();

                // The binding must exist before EnumeratorProperty is set, because that setter
                // reads the first binding to find the enum type and fill the list.
                ctl.DataBindings.Add("EnumeratorProperty", new BindingSource(this.DataGridView.Rows[rowIndex].DataBoundItem, string.Empty), this.OwningColumn.DataPropertyName);

                ctl.EnumeratorProperty = this.DataGridView.Rows[rowIndex].Cells[this.ColumnIndex].Value;
                ctl.ComboBox.SelectedValue = this.DataGridView.Rows[rowIndex].Cells[this.ColumnIndex].Value;
            }
        }

        public override Type EditType
        {
            get 
            {
                return typeof(EnumComboBoxControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(Enum);
            }
        }


        public override object DefaultNewRowValue
        {
            get
            {
                return 0;
            }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Any value that is not an enum, including null and the boxed int 0 from
            // DefaultNewRowValue, is shown as an empty string.
            if (!(value is Enum))
                return string.Empty;

            return (value as Enum).GetDescription();
        }
    }
}
