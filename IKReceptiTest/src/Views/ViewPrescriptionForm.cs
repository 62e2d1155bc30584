/*
 * Shows one prescribed medicine read-only, through three binding sources: the prescription itself,
 * its medicine (with compounded-preparation fields) and the medicine's active ingredients. After
 * construction, Initialize must be called to supply the data and the Recepti instance that the
 * signed-document button uses.
 */
using System;
using System.Windows.Forms;
using TALRITIX.eHealth.IK;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace IKReceptiTest.Views
{
    public partial class ViewPrescriptionForm : Form
    {
        private PredpisanoZdravilo predpisanoZdravilo;
        private TALRITIX.eHealth.IK.Recepti receptiInstance;

        public ViewPrescriptionForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Both arguments are stored for the button handler. predpisanoZdravilo and its Zdravilo
        /// must be non-null, because the last two bindings read them directly.
        /// </summary>
        public void Initialize(PredpisanoZdravilo predpisanoZdravilo, TALRITIX.eHealth.IK.Recepti recepti)
        {
            this.predpisanoZdravilo = predpisanoZdravilo;
            this.receptiInstance = recepti;
            // Turns bare "\n" into Environment.NewLine so the multiline recipe box shows separate
            // lines. This changes the passed-in model object itself.
            if (predpisanoZdravilo?.Zdravilo?.MagistralniPripravek != null &&
                !String.IsNullOrEmpty(predpisanoZdravilo.Zdravilo.MagistralniPripravek.Receptura))
                predpisanoZdravilo.Zdravilo.MagistralniPripravek.Receptura =
                    predpisanoZdravilo.Zdravilo.MagistralniPripravek.Receptura.Replace("\n",
                        Environment.NewLine);
            // Gives the prescription an empty Institucija when none is set, so that property is
            // never null once bound.
            if (predpisanoZdravilo != null && predpisanoZdravilo.IzbranaLekarnaZaDvig == null)
            {
                predpisanoZdravilo.IzbranaLekarnaZaDvig = new Institucija();
            }
            predpisanoZdraviloBindingSource.DataSource = predpisanoZdravilo;
            zdraviloBindingSource.DataSource = predpisanoZdravilo.Zdravilo;
            ucinkovineBindingSource.DataSource = predpisanoZdravilo.Zdravilo.Ucinkovine;
        }

        /// <summary>
        /// Binding errors are shown in a message box. The same applies to the two handlers below.
        /// </summary>
        private void predpisanoZdraviloBindingSource_DataError(object sender, BindingManagerDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void zdraviloBindingSource_DataError(object sender, BindingManagerDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void ucinkovineBindingSource_DataError(object sender, BindingManagerDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// Asks Recepti to check the signature of the prescription's package document. Only a
        /// status other than OK produces visible feedback here.
        /// </summary>
        private void buttonShowTransformation_Click(object sender, EventArgs e)
        {
            var odgovor = receptiInstance.PreveriPodpisDokumenta(predpisanoZdravilo.IdPaketaReceptov,
                S01TipDokumenta.PaketReceptov, true);
            if (odgovor.Status != S11StatusOperacije.OK)
                MessageBox.Show(odgovor.GetSporocilo(), "Napaka pri prikazu podpisanega dokumenta", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }
    }
}
