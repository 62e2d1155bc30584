/*
 * Grid column whose cell template is the enum combo box cell, so cells added to the column use
 * that editor.
 */
using System;
using System.Windows.Forms;

namespace IKReceptiTest.Controls
{
    public class EnumComboBoxColumn : DataGridViewColumn
    {
        public EnumComboBoxColumn()
            : base(new EnumComboBoxCell())
        {

        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // A null template is let through; a non-null template passes only if
                // EnumComboBoxCell is assignable to its type, and otherwise InvalidCastException
                // is thrown.
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(EnumComboBoxCell)))
                {
                    throw new InvalidCastException("Must be a EnumComboBoxCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
