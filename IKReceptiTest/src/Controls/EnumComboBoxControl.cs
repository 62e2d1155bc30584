/*
 * User control wrapping a drop-down-only combo box that acts as the grid's editing control for
 * enum values. The first time EnumeratorProperty is set while the control has a data binding, it
 * finds the bound property's type by reflection. It then builds key/description pairs for that
 * enum with the generic EnumVals method and makes them the combo box's data source. Setting that
 * list also binds the combo box's SelectedValue back to EnumeratorProperty, so picking an item
 * writes the enum value into this control. Clear must run before the control is reused for another
 * row so that the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#region WEBSITE_SAMPLE
namespace IKReceptiTest.Controls
{
    using System.Drawing;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Reflection;
[DefaultBindingPropertyAttribute("EnumeratorProperty")]
public class EnumComboBoxControl : UserControl, IDataGridViewEditingControl
{
    private DataGridView dataGridView;
    private bool valueChanged = false;
    private int rowIndex;
    /// <summary>
    /// Holds the current enum value boxed as object; this is what the combo box's SelectedValue
    /// binding reads and writes.
    /// </summary>
    private Object enumerator; // it could be any enumerator

    /// <summary>
    /// Becomes true once a list has been built, so later assignments to EnumeratorProperty only
    /// store the value until Clear resets it.
    /// </summary>
    bool itemsCreated = false;
    private object items;

    private Binding selectedValueBinding;

    private System.ComponentModel.IContainer components = null;
    private ComboBox enumComboBox;
    #region IDataGridViewEditingControl Members

    public EnumComboBoxControl()
    {
        InitializeComponent();
        this.enumComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    /// <summary>
    /// Assigning the list rebinds the combo box with Key as the value member and Description as the
    /// display member; a null list removes the data source and does not recreate the SelectedValue
    /// binding.
    /// </summary>
    private object Items
    {
        get { return items; }
        set 
        {
            items = value;
            enumComboBox.DataSource = Items;
            enumComboBox.ValueMember = "Key";
            enumComboBox.DisplayMember = "Description";

            if (items != null)
            {
                SetupBindings();
            }
        }
    }

    public object EnumeratorProperty
    {
        get
        {
            return enumerator;
        }
        set
        {
            enumerator = value;
            // The list is built only on the first non-null value after Clear; null values are
            // stored but build nothing.
            if (enumerator != null && !itemsCreated)
            {

                if (value != null && this.DataBindings != null && this.DataBindings.Count > 0)
                {

                    // retrieve original property type from grid's binding
                    Binding b = this.DataBindings[0];

                    // if the grid is databindings with a BindingsSlot then examine binding's member
                    if (b.DataSource is BindingSource)
                    {
                        // to get the object and binding member info out
                        if ((b.DataSource as BindingSource).Current != null)
                        {
                            // The property on the current item whose name equals the binding
                            // member supplies the enum type for the list.
                            object current = (b.DataSource as BindingSource).Current;
                            Object DataMember = b.BindingMemberInfo.BindingMember;
                            foreach (PropertyInfo pi in current.GetType().GetProperties())
                            {
                                if (pi.Name == DataMember.ToString())
                                {
                                    Type enumType = pi.PropertyType;

                                    // EnumVals is private and generic, so it is looked up with the
                                    // NonPublic and Instance flags and closed over the property's
                                    // type at run time.
                                    MethodInfo mi = this.GetType().GetMethod("EnumVals", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(enumType);

                                    // set .Items which enumComboBox data binds to
                                    Items = mi.Invoke(this, null);
                                }
                            }
                        }
                    }

                    // itemsCreated stays false when no matching property was found, so the next
                    // assignment tries again.
                    if (Items != null)
                    {
                        itemsCreated = true;
                    }
                }
            }
        }
    }

    [Browsable(false)]
	public int? SelectedIndex
	{
		
		// Returns -1 when nothing is selected, as the combo box does; setting null leaves the
		// selection unchanged.
		get { return this.enumComboBox.SelectedIndex; }
		set
		{
			if (value.HasValue) 
				this.enumComboBox.SelectedIndex = value.Value;
		}
	}

    public ComboBox ComboBox
    {
        get
        {
            return this.enumComboBox;
        }
    }

    public event EventHandler SelectedIndexChanged;

    private void SetupBindings()
    {
        enumComboBox.DataBindings.Clear();
        // OnPropertyChanged pushes each selection change straight into EnumeratorProperty, with
        // formatting turned off.
        selectedValueBinding = enumComboBox.DataBindings.Add("SelectedValue", this, "EnumeratorProperty", false, DataSourceUpdateMode.OnPropertyChanged);
    }

    /// <summary>
    /// Builds one item per public static field of T, in the order reflection returns them, using
    /// the field's DescriptionAttribute text when present and its ToString result otherwise.
    /// </summary>
    private List<ListItem<T>> EnumVals<T>()
    {
        List<ListItem<T>> items = new List<ListItem<T>>();

        foreach (FieldInfo fieldInfo in (typeof(T)).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetField))
        {

            object value = fieldInfo.GetValue(null);
            string description = value.ToString();
            foreach (Attribute attr in fieldInfo.GetCustomAttributes(true))
            {
                if (attr is DescriptionAttribute)
                {
                    description = (attr as DescriptionAttribute).Description;
                }
            }

            items.Add(new ListItem<T>((T)value, description));
        }

        return items;
    }

    private void enumComboBox_SizeChanged(object sender, EventArgs e)
    {
        // Keeps the inner combo box the same size as the user control whenever the combo box
        // resizes.
        this.enumComboBox.Size = this.Size;
    }

    private void enumComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (SelectedIndexChanged != null)
            SelectedIndexChanged(sender, e);
    }

    private void enumComboBox_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Raises the user control's own KeyPress so that listeners on the control see keys typed
        // into the combo box.
        this.OnKeyPress(e);
    }


    /// <summary>
    /// Drops the row binding and the list, so the next EnumeratorProperty assignment rebuilds both
    /// for the new row; the cell calls this at the start of each edit.
    /// </summary>
    public void Clear()
    {
        this.DataBindings.Clear();
        this.Items = null;
        itemsCreated = false;
    }

    public void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
    {

    }

    public bool EditingControlWantsInputKey(System.Windows.Forms.Keys keyData, bool dataGridViewWantsInputKey)
    {
        // The control takes a key only when the grid does not want it for itself.
        return !dataGridViewWantsInputKey;
    }

    public object GetEditingControlFormattedValue(System.Windows.Forms.DataGridViewDataErrorContexts context)
    {
        // The formatted value is the combo box text, which is the selected item's description.
        return this.EditingControlFormattedValue;
    }

    public void PrepareEditingControlForEdit(bool selectAll)
    {
    }

    public DataGridView EditingControlDataGridView
    {
        get
        {
            return this.dataGridView;
        }
        set
        {
            this.dataGridView = value;
        }
    }

    public object EditingControlFormattedValue
    {
        get
        {
            return this.ComboBox.Text;
        }
        set
        {
            // Null is ignored; any other value is converted to text and assigned to the combo box.
            if (value != null)
            {
                this.ComboBox.Text = value.ToString();
            }
        }
    }

    public int EditingControlRowIndex
    {
        get
        {
            return this.rowIndex;
        }
        set
        {
            this.rowIndex = value;
        }
    }

    public bool EditingControlValueChanged
    {
        get
        {
            return this.valueChanged;
        }
        set
        {
            this.valueChanged = value;
        }
    }

    public System.Windows.Forms.Cursor EditingPanelCursor
    {
        get
        {
            return base.Cursor;
        }
    }

    public bool RepositionEditingControlOnValueChange
    {
        get
        {
            // False means the grid leaves the control where it is when the value changes.
            return false;
        }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.enumComboBox = new System.Windows.Forms.ComboBox();
        this.SuspendLayout();
        // 
        // enumComboBox
        // 
        this.enumComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.enumComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.enumComboBox.FormattingEnabled = true;
        this.enumComboBox.Location = new System.Drawing.Point(0, 0);
        this.enumComboBox.Margin = new System.Windows.Forms.Padding(0);
        this.enumComboBox.Name = "enumComboBox";
        this.enumComboBox.Size = new System.Drawing.Size(147, 21);
        this.enumComboBox.TabIndex = 0;
        this.enumComboBox.SelectedIndexChanged += new System.EventHandler(this.enumComboBox_SelectedIndexChanged);
        this.enumComboBox.SizeChanged += new System.EventHandler(this.enumComboBox_SizeChanged);
        this.enumComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.enumComboBox_KeyPress);
        // 
        // EnumComboBoxControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.enumComboBox);
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "EnumComboBoxControl";
        this.Size = new System.Drawing.Size(147, 21);
        this.ResumeLayout(false);
    }

}
/// <summary>
/// Pairs a value with its display text; the combo box uses Key as the selected value and
/// Description as the shown text.
/// </summary>
public class ListItem<T>
{
    public ListItem(T key, string description)
    {
        Key = key;
        Description = description;
    }

    public T Key { get; set; }
    public string Description { get; set; }
}
}
#endregion
