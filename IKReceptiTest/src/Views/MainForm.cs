/*
 * A Windows Forms test window that drives the prescription library through buttons. It builds a
 * prescription package and a dispensing from test data and the two config sections, lets dialogs
 * edit them in place, and sends them through one Recepti instance (and one Interakcije instance
 * for interactions). Each reply is written into rezultatTextBox by Prikazi. Buttons that use the
 * package or the dispensing need novPaketButton or novaIzdajaButton to have run first, because
 * both fields start out null. Preparing a package or a dispensing replaces the held object with
 * the one the library returns, so later submit, cancel and reject calls use the returned object.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using TALRITIX.eHealth.IK;
using Odgovor = TALRITIX.eHealth.IK.Model.Odgovor;
using OddajaDokumentaOdgovor = TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using IKReceptiTest.Configuration;
using IKReceptiTest.Helpers;
using IKReceptiTest.Properties;

namespace IKReceptiTest.Views
{
    /// <summary>
    /// Glavno okno: prijava, paket receptov in izdaja zdravil preko knjižnice (Recepti, Interakcije).
    /// Vsak rezultat (status, sporočila, vrnjeni id-ji) se izpiše v rezultatTextBox.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Every library call on this form except the interaction check goes through this one
        /// instance. It is configured in the constructor and again by Konfiguriraj.
        /// </summary>
        private readonly Recepti recepti = new Recepti();
        private readonly Interakcije interakcije = new Interakcije();
        private readonly UporabnikConfigurationSection uporabniki;
        private readonly InstitucijaConfigurationSection institucije;
        /// <summary>
        /// Null until novPaketButton runs. It is then replaced by the package that
        /// PripraviPaketReceptov returns, when that is not null.
        /// </summary>
        private PaketReceptov paketReceptov;
        /// <summary>
        /// Null until novaIzdajaButton runs, so the pharmacist, paper-prescription and dispensing
        /// buttons throw before that.
        /// </summary>
        private IzdajaZdravila izdajaZdravila;

        public MainForm()
        {
            InitializeComponent();
            // Bound to the enum values, so SelectedItem can be cast straight back to
            // S35VirCertifikata in prijavaButton_Click.
            this.virCertifikataComboBox.DataSource = Enum.GetValues(typeof(S35VirCertifikata));
            // Index 0 selects the health-centre institution in prijavaButton_Click; any other
            // index selects the pharmacy.
            this.institucijaComboBox.SelectedIndex = 0;

            // Sekciji se bereta iz .config datoteke programa (tudi kadar je okno ustvarjeno v drugem programu).
            var config = ConfigurationManager.OpenExeConfiguration(typeof(MainForm).Assembly.Location);
            // GetSection returns null for a section missing from the file, and the cast keeps that
            // null, so the first use of uporabniki or institucije then throws.
            this.uporabniki = (UporabnikConfigurationSection)config.GetSection("Uporabniki");
            this.institucije = (InstitucijaConfigurationSection)config.GetSection("Institucije");

            // Builds a minimal configuration from the two settings and writes the flag as
            // lowercase true or false. The reply is discarded here, whereas Konfiguriraj shows it.
            this.recepti.Konfiguriraj(string.Format("<Konfiguracija><OddaljenaMapa>{0}</OddaljenaMapa><OmogociOddaljenoDelo>{1}</OmogociOddaljenoDelo></Konfiguracija>",
                Settings.Default.OddaljenaMapa, Settings.Default.oddaljenoDeloOmogoceno ? "true" : "false"));
        }

        internal PaketReceptov PaketReceptov { get { return this.paketReceptov; } }

        internal IzdajaZdravila IzdajaZdravila { get { return this.izdajaZdravila; } }

        private void Prikazi(Odgovor odgovor, params string[] podatki)
        {
            // Lines are the status, then the message text (only when SeznamSporocil is not null),
            // then the extra data. Null or empty lines are dropped: a reply with status OK, no
            // messages and the extra line "Paket: X" shows two lines.
            var vrstice = new[] { odgovor.Status.ToString(), odgovor.SeznamSporocil != null ? odgovor.GetSporocilo() : null }.Concat(podatki);
            this.rezultatTextBox.Text = string.Join(Environment.NewLine, vrstice.Where(v => !string.IsNullOrEmpty(v)));
        }

        private void konfigurirajButton_Click(object sender, EventArgs e)
        {
            string konfiguracija = Common.LoadXmlFromFile("Odpiranje datoteke s konfiguracijo knjižnice.");
            // A null or empty result leaves the library configuration and the result box
            // unchanged.
            if (!string.IsNullOrEmpty(konfiguracija))
                Konfiguriraj(konfiguracija);
        }

        internal void Konfiguriraj(string konfiguracija)
        {
            // Konfiguracija je skupna vsem razredom knjižnice, tudi Interakcije.
            Prikazi(this.recepti.Konfiguriraj(konfiguracija));
        }

        private void izbiraCertifikataButton_Click(object sender, EventArgs e)
        {
            var odgovor = this.recepti.IzbiraCertifikata();
            Prikazi(odgovor);
            if (odgovor.Status == S11StatusOperacije.OK)
                this.certifikatTextBox.Text = odgovor.Base64RawData;
        }

        /// <summary>
        /// Pri KDP in NDP knjižnica vzame potrdilo s kartice, sicer se uporabi potrdilo iz certifikatTextBox.
        /// </summary>
        private void prijavaButton_Click(object sender, EventArgs e)
        {
            var institucija = this.institucijaComboBox.SelectedIndex == 0
                ? TestData.CreateTestInstitucijaZD(this.institucije.InstitucijaZD)
                : TestData.CreateTestInstitucijaLekarna(this.institucije.InstitucijaLekarna);
            Prikazi(this.recepti.Login(this.certifikatTextBox.Text, (S35VirCertifikata)this.virCertifikataComboBox.SelectedItem, institucija));
        }

        private void statusButton_Click(object sender, EventArgs e)
        {
            var odgovor = this.recepti.VrniStatusPrijave();
            // The ID and name lines disappear from the output when they are null or empty, because
            // Prikazi filters them out.
            Prikazi(odgovor, "Prijavljen: " + odgovor.JePrijavljen, odgovor.IdBPI, odgovor.Name);
        }

        private void odjavaButton_Click(object sender, EventArgs e)
        {
            Prikazi(this.recepti.Logout());
        }

        private void novPaketButton_Click(object sender, EventArgs e)
        {
            // A fresh GUID becomes the package id. Any previous package, prepared or not, is
            // dropped together with its edits.
            this.paketReceptov = TestData.CreateTestPaketReceptovWithId(Guid.NewGuid().ToString(), this.institucije.InstitucijaZD, this.uporabniki.Zdravnik);
            PrikaziZdravila();
        }

        private void PrikaziZdravila()
        {
            // The list order matches PredpisanaZdravila, and zdraviloButton_Click depends on that
            // to map the selected index back to its item.
            this.zdravilaListBox.DataSource = this.paketReceptov.PredpisanaZdravila.Select(z => z.Zdravilo).ToList();
        }

        private void pacientButton_Click(object sender, EventArgs e)
        {
            var dlg = new EditPacient();
            // The dialog gets the package itself. Its result is not checked, so there is nothing
            // to restore on cancel.
            dlg.Initialize(this.paketReceptov);
            dlg.ShowDialog();
        }

        private void institucijaButton_Click(object sender, EventArgs e)
        {
            var dlg = new EditInstitucija();
            dlg.Initialize(this.paketReceptov);
            dlg.ShowDialog();
        }

        private void zdravnikButton_Click(object sender, EventArgs e)
        {
            var dlg = new EditZdravnik();
            dlg.Initialize(this.paketReceptov);
            dlg.ShowDialog();
        }

        private void zdraviloButton_Click(object sender, EventArgs e)
        {
            // EditZdravilo nima svoje kopije za Prekliči, zato jo hrani klic.
            var predpisano = this.paketReceptov.PredpisanaZdravila[this.zdravilaListBox.SelectedIndex];
            // The snapshot is serialized before the dialog opens, so Cancel can put back a
            // separate copy of the drug as it was.
            var zdraviloSerialized = SerializationHelper.Serialize(predpisano.Zdravilo);
            var zdravilo = predpisano.Zdravilo;
            var dlg = new EditZdravilo();
            dlg.Initialize(ref zdravilo, predpisano.TipPredpisa);
            if (dlg.ShowDialog() == DialogResult.Cancel)
                predpisano.Zdravilo = SerializationHelper.Deserialize<Zdravilo>(zdraviloSerialized);
            // Rebinding is needed so the list shows either the edited drug or the restored copy.
            PrikaziZdravila();
        }

        private void pripraviPaketButton_Click(object sender, EventArgs e)
        {
            var odgovor = this.recepti.PripraviPaketReceptov(this.paketReceptov);
            // A null package in the reply leaves the current one in place. The ID lines below then
            // describe the package that was sent.
            if (odgovor.PaketReceptov != null)
            {
                this.paketReceptov = odgovor.PaketReceptov;
                // The first prescription's id is put in receptIdTextBox for
                // prikaziReceptButton_Click, which requires at least one prescribed item.
                this.receptIdTextBox.Text = this.paketReceptov.PredpisanaZdravila[0].Id;
                PrikaziZdravila();
            }
            Prikazi(odgovor, "Paket: " + this.paketReceptov.Id,
                string.Join(Environment.NewLine, this.paketReceptov.PredpisanaZdravila.Select(z => "Recept: " + z.Id)));
        }

        private void prikaziPaketButton_Click(object sender, EventArgs e)
        {
            var odgovor = this.recepti.VizualizacijaPaketaReceptov(this.paketReceptov);
            Prikazi(odgovor, odgovor.Vizualizacija);
        }

        /// <summary>
        /// Brez podpisa knjižnica sama prikaže dokument v oknu za podpis.
        /// </summary>
        private void podpisiPaketButton_Click(object sender, EventArgs e)
        {
            OddajPaket(null);
        }

        private void oddajPaketButton_Click(object sender, EventArgs e)
        {
            string podpis = null;
            X509Certificate2 certifikat = null;
            // LoadSignature fills both values by reference. Only the signature text is passed on,
            // and nothing is sent when it returns false.
            if (Common.LoadSignature(ref podpis, ref certifikat))
                OddajPaket(podpis);
        }

        internal OddajaDokumentaOdgovor OddajPaket(string podpis)
        {
            var odgovor = this.recepti.OddajPaketReceptov(this.paketReceptov, podpis);
            // Recepti ne vrne DocumentId: izpiše se id poslanega dokumenta (razveljavitvi in zavrnitvi ga da knjižnica nov).
            Prikazi(odgovor, "Dokument: " + (odgovor.DocumentId ?? this.paketReceptov.Id));
            // Returns the reply so callers inside the assembly can inspect it, besides showing it.
            return odgovor;
        }

        private void razveljaviPaketButton_Click(object sender, EventArgs e)
        {
            // The reason comes from razlogTextBox. The same fallback to the package id is used
            // when no DocumentId comes back.
            var odgovor = this.recepti.RazveljaviPaketReceptov(this.paketReceptov, this.razlogTextBox.Text, null);
            Prikazi(odgovor, "Dokument: " + (odgovor.DocumentId ?? this.paketReceptov.Id));
        }

        private void zavrniPaketButton_Click(object sender, EventArgs e)
        {
            var odgovor = this.recepti.ZavrniPaketReceptov(this.paketReceptov, this.razlogTextBox.Text, null);
            Prikazi(odgovor, "Dokument: " + (odgovor.DocumentId ?? this.paketReceptov.Id));
        }

        private void interakcijeButton_Click(object sender, EventArgs e)
        {
            // Sends the Zdravilo of each prescribed item in list order, so a package must exist
            // first.
            var odgovor = this.interakcije.InterpretacijaInterakcijZdravilInUcinkovin(this.paketReceptov.PredpisanaZdravila.Select(z => z.Zdravilo).ToArray());
            Prikazi(odgovor, "Ocena tveganja: " + odgovor.OcenaTveganja);
            try
            {
                // Any exception from opening the PDF only adds its message under the reply text
                // already shown, so the risk score stays visible.
                Common.ShowInteraction(odgovor.PdfDokument);
            }
            catch (Exception ex)
            {
                this.rezultatTextBox.AppendText(Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Izdaja prvega recepta zadnjega paketa; brez paketa dobi izdaja naključne id-je.
        /// </summary>
        private void novaIzdajaButton_Click(object sender, EventArgs e)
        {
            // With a package, the dispensing is linked to its id and to its first prescription.
            // Without one, the overload without these ids is used.
            this.izdajaZdravila = this.paketReceptov != null
                ? TestData.CreateTestIzdajaZdravilaWithId(Guid.NewGuid().ToString(), this.paketReceptov.Id, this.paketReceptov.PredpisanaZdravila[0].Id, this.institucije.InstitucijaLekarna, this.uporabniki.Farmacevt)
                : TestData.CreateTestIzdajaZdravilaWithId(Guid.NewGuid().ToString(), this.institucije.InstitucijaLekarna, this.uporabniki.Farmacevt);
        }

        private void farmacevtButton_Click(object sender, EventArgs e)
        {
            var dlg = new EditFarmacevt();
            dlg.Initialize(this.izdajaZdravila);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Izdaja brez elektronskega predpisa: podatki papirnega predpisa izdanega zdravila.
        /// </summary>
        private void podatkiPredpisaButton_Click(object sender, EventArgs e)
        {
            // Only the first dispensed item gets paper-prescription data.
            var izdano = this.izdajaZdravila.IzdanaZdravila[0];
            // Existing data is reused so that repeated edits start from the last state. Otherwise
            // the drug is deep-copied by a serialize round trip, so editing the prescription's
            // drug does not change izdano.Zdravilo.
            var podatkiPredpisa = izdano.OstaliPodatkiPredpisa ?? new PodatkiPredpisa
            {
                TipPredpisa = S15TipPredpisa.LastniskoIme,
                Zdravnik = TestData.CreateTestZdravnik(this.uporabniki.Zdravnik),
                Zdravilo = SerializationHelper.Deserialize<Zdravilo>(SerializationHelper.Serialize(izdano.Zdravilo)),
                Institucija = TestData.CreateTestInstitucijaZD(this.institucije.InstitucijaZD)
            };
            var dlg = new EditPodatkiPredpisa();
            dlg.Initialize(ref podatkiPredpisa);
            // Only OK marks the item as dispensed without an electronic prescription and stores
            // the data.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                izdano.IzdajaBrezElektronskegaPredpisa = true;
                izdano.OstaliPodatkiPredpisa = podatkiPredpisa;
            }
        }

        private void pripraviIzdajoButton_Click(object sender, EventArgs e)
        {
            var odgovor = this.recepti.PripraviIzdajoZdravila(this.izdajaZdravila);
            // Same pattern as for packages: a null dispensing in the reply keeps the current one,
            // and its id is shown either way.
            if (odgovor.IzdajaZdravila != null)
                this.izdajaZdravila = odgovor.IzdajaZdravila;
            Prikazi(odgovor, "Izdaja: " + this.izdajaZdravila.Id);
        }

        private void podpisiIzdajoButton_Click(object sender, EventArgs e)
        {
            // A null signature, with the settings value telling the library whether a signature is
            // required.
            var odgovor = this.recepti.OddajIzdajoZdravila(this.izdajaZdravila, null, Settings.Default.podpisZahtevan);
            Prikazi(odgovor, "Dokument: " + (odgovor.DocumentId ?? this.izdajaZdravila.Id));
        }

        private void razveljaviIzdajoButton_Click(object sender, EventArgs e)
        {
            var odgovor = this.recepti.RazveljaviIzdajoZdravila(this.izdajaZdravila, this.razlogTextBox.Text, null);
            Prikazi(odgovor, "Dokument: " + (odgovor.DocumentId ?? this.izdajaZdravila.Id));
        }

        private void prikaziReceptButton_Click(object sender, EventArgs e)
        {
            // The id is either the one PripraviPaketReceptov placed in the box or one typed by
            // hand.
            var odgovor = this.recepti.VrniRecept(this.receptIdTextBox.Text);
            Prikazi(odgovor);
            if (odgovor.Status == S11StatusOperacije.OK)
            {
                var form = new ViewPrescriptionForm();
                // The view gets the same Recepti instance, so its own calls use this form's
                // configured library object.
                form.Initialize(odgovor.PredpisanoZdravilo, this.recepti);
                form.ShowDialog();
            }
        }

        private void preveriPodpisButton_Click(object sender, EventArgs e)
        {
            string dokument = Common.LoadXmlFromFile("Odpiranje datoteke s podpisanim dokumentom.");
            string podpis = null;
            X509Certificate2 certifikat = null;
            // The short-circuit skips the signature prompt when no document was loaded.
            if (!string.IsNullOrEmpty(dokument) && Common.LoadSignature(ref podpis, ref certifikat))
                PreveriPodpis(dokument, podpis);
        }

        internal void PreveriPodpis(string dokument, string podpis)
        {
            Prikazi(this.recepti.PreveriPodpisDokumenta(dokument, podpis, false));
        }
    }
}
