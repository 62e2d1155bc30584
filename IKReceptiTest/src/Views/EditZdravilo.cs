/*
 * Edit form for one Zdravilo that adapts both the object and its own controls to the prescription
 * type. Initialize clears fields the type does not use, disables the matching controls, fills
 * defaults, then binds the object and keeps it for the ingredient handlers.
 */
namespace IKReceptiTest.Views
{
    using TALRITIX.eHealth.IK.Model.Enum;
    using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public partial class EditZdravilo : EditBaseForm
    {
        /// <summary>
        /// InitializeComponent creates the controls and bindings that Initialize later enables,
        /// disables and points at data.
        /// </summary>
        public EditZdravilo()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Call before showing the form; the passed object is changed in place. For INN,
        /// NacionalnaSifra and KratkoPoimenovanjeZdravila become null and a null ingredient list
        /// becomes empty.
        /// </summary>
        public void Initialize(ref Zdravilo zdravilo, S15TipPredpisa tipPredpisa)
        {
            // Both compounded types get the preparation, and the active-ingredient list is always
            // cleared here. Only MagistralniPripravek gets a default code; the formulary type keeps
            // Sifra null.
            if (tipPredpisa == S15TipPredpisa.MagistralniPripravek || tipPredpisa == S15TipPredpisa.MagistralniPripravekCBZ)
            {
                if (zdravilo.MagistralniPripravek == null)
                {
                    // Defaults apply only when no preparation exists; an existing one is kept
                    // unchanged.
                    zdravilo.MagistralniPripravek = new MagistralniPripravek()
                    {
                        Sifra = (tipPredpisa == S15TipPredpisa.MagistralniPripravek) ? "MAG123" : null,
                        Naziv = "Magistralno zdravilo",
                        Receptura = "Receptura R1"
                    };
                }

                // Ta dva cna sta pri magistralni nepotrebna.
                if (tipPredpisa == S15TipPredpisa.MagistralniPripravek)
                {
                    zdravilo.NacionalnaSifra = null;
                    zdravilo.KratkoPoimenovanjeZdravila = null;
                }

                zdravilo.Ucinkovine = null;
            }
            else
            {
                // Other types cannot carry a preparation, so its fields are locked and the
                // object's preparation is dropped.
                nazivTextBox.Enabled = false;
                recepturaTextBox.Enabled = false;
                sifraTextBox.Enabled = false;
                zdravilo.MagistralniPripravek = null;
            }

            // Ingredients are editable only on INN; every other type ends with
            // Ucinkovine null.
            if (tipPredpisa != S15TipPredpisa.INN)
            {
                ucinkovineDataGridView.Enabled = false;
                dodajUcinkovinoButton.Enabled = false;
                odstraniUcinkovinoButton.Enabled = false;
                zdravilo.Ucinkovine = null;
            }
            else
            {
                // INN clears the same two fields as MagistralniPripravek above.
                zdravilo.NacionalnaSifra = null;
                zdravilo.KratkoPoimenovanjeZdravila = null;

                if (zdravilo.Ucinkovine == null)
                {
                    // An empty array rather than null, so the add handler's ToList has something
                    // to copy.
                    zdravilo.Ucinkovine = new List<Ucinkovina>().ToArray();
                }
            }

            // Binding comes after all changes so the controls show the adjusted values.
            zdraviloBindingSource.DataSource = zdravilo;
            ucinkovineBindingSource.DataSource = zdravilo.Ucinkovine;
            this.zdravilo = zdravilo;
        }
    }
}
