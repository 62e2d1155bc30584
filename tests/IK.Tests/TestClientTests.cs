/*
 * Drives the IKReceptiTest MainForm end to end through its named controls. Find looks up a control
 * anywhere in a form's tree, Click presses a button, and Rezultat reads the result text box, whose
 * "OK" or "Napaka" prefix each step asserts. Every test starts from Konfigurirana, and most go
 * through Prijava, so the order is always configure, sign in, then the job. Each dialog that a
 * button opens is answered by a handler given to StandInFixture.OnDialog. The handler's Timer is
 * registered before the click and disposed by a using block after the click returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using IKReceptiTest.Controls;
using IKReceptiTest.Views;
using TALRITIX.eHealth.IK.DigSig;
using TALRITIX.eHealth.IK.Model.Enum;
using Xunit;

namespace IK.Tests
{
    /// <summary>
    /// The test client's main form against the stand-in: each job through the form's buttons (or the method its
    /// button calls after a file dialog), with the client's dialogs and the library's signature form answered as
    /// a user would.
    /// </summary>
    [Collection("StandIn")]
    public sealed class TestClientTests
    {
        /// <summary>
        /// Searches the whole control tree because of the true argument, and takes the first match.
        /// A wrong name gives an empty array, and indexing it throws IndexOutOfRangeException,
        /// which fails the test without naming the missing control.
        /// </summary>
        private static Control Find(Control parent, string name) => parent.Controls.Find(name, true)[0];

        /// <summary>
        /// The cast throws InvalidCastException for a control that is not a Button. PerformClick
        /// runs the handlers synchronously, so any modal dialog they open needs its OnDialog
        /// handler registered before this call.
        /// </summary>
        private static void Click(Control parent, string name) => ((Button)Find(parent, name)).PerformClick();

        /// <summary>
        /// Every outcome check reads this one text box, so an assertion must come right after the
        /// click whose result it means to test.
        /// </summary>
        private static string Rezultat(MainForm form) => Find(form, "rezultatTextBox").Text;

        /// <summary>Types a value into a dialog's field, as leaving the field would write it, and presses a button.</summary>
        private static Action<Form> Uredi(string polje, string vrednost, string gumb) => dialog =>
        {
            Find(dialog, polje).Text = vrednost;
            // Runs the dialog's validation after the text is set directly. Without it, buttonOK
            // could close the dialog before the field's value is written.
            dialog.ValidateChildren();
            Click(dialog, gumb);
        };

        /// <summary>
        /// Answers the signature form with buttonSign. Callers wrap the signing call in using, so
        /// the Timer is disposed once the call returns.
        /// </summary>
        private static Timer Podpisi() => StandInFixture.OnDialog<SignatureForm>(f => Click(f, "buttonSign"));

        /// <summary>Starts the form and configures the library from stubs/ik-config.xml.</summary>
        private static MainForm Konfigurirana()
        {
            var form = new MainForm();
            form.Show();
            // Reads the file from the test output folder (the AppDomain base directory), so
            // ik-config.xml must be copied there. The XML text is passed whole to Konfiguriraj.
            form.Konfiguriraj(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ik-config.xml")));
            // A failed configuration stops the test here, instead of showing up later as a sign-in
            // error.
            Assert.StartsWith("OK", Rezultat(form));
            return form;
        }

        /// <summary>A configured form, signed in with the test user's store certificate.</summary>
        private static MainForm Prijava(int institucija)
        {
            // The institucijaComboBox index chooses where the user signs in. Index 0 gives health
            // centre 10001, and index 1 gives institution 20001 (checked for a dispensing further
            // below).
            var form = Konfigurirana();
            ((ComboBox)Find(form, "institucijaComboBox")).SelectedIndex = institucija;
            // Types the certificate as Base64 of its raw bytes, the same text the certificate
            // selection window writes into this box.
            Find(form, "certifikatTextBox").Text = Convert.ToBase64String(StandInFixture.UserCertificate().RawData);
            Click(form, "prijavaButton");
            Assert.StartsWith("OK", Rezultat(form));
            return form;
        }

        [Fact]
        public void CertificateChosenInTheSelectionWindowSignsIn()
        {
            var certifikat = StandInFixture.UserCertificate();
            using (var form = Konfigurirana())
            {
                // Selects the row whose Tag certificate has the user's thumbprint. Single throws
                // if the list holds that certificate zero times or more than once.
                using (StandInFixture.OnDialog<MonoCard.CertificateSelectionForm>(dialog =>
                {
                    ((ListView)Find(dialog, "certificatesListView")).Items.Cast<ListViewItem>()
                        .Single(v => ((X509Certificate2)v.Tag).Thumbprint == certifikat.Thumbprint).Selected = true;
                    // Uses the dialog's AcceptButton, so the test follows whichever button the
                    // dialog marks as accepting.
                    dialog.AcceptButton.PerformClick();
                }))
                {
                    Click(form, "izbiraCertifikataButton");
                }
                Assert.Equal(Convert.ToBase64String(certifikat.RawData), Find(form, "certifikatTextBox").Text);
                Click(form, "prijavaButton");
                Assert.StartsWith("OK", Rezultat(form));
            }
        }

        /// <summary>
        /// Prepares a package with its default content and requires "OK". The tests use it where
        /// the package's content is not what they check.
        /// </summary>
        private static void NovPaket(MainForm form)
        {
            Click(form, "novPaketButton");
            Click(form, "pripraviPaketButton");
            Assert.StartsWith("OK", Rezultat(form));
        }

        [Fact]
        public void SignInShowsStatusAndSignsOut()
        {
            using (var form = Prijava(0))
            {
                Click(form, "statusButton");
                // The status is compared line by line: outcome, "Prijavljen: True", the user's
                // IdBPI and the certificate's name. Splitting on Environment.NewLine means the
                // form must use the platform's line ending.
                Assert.Equal(new[] { "OK", "Prijavljen: True", "21001", "IK Testni Zdravnik" }, Rezultat(form).Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                // Sign-out is seen only through a second status query, which must then contain
                // "Prijavljen: False".
                Click(form, "odjavaButton");
                Click(form, "statusButton");
                Assert.Contains("Prijavljen: False", Rezultat(form));
            }
        }

        [Fact]
        public void PackageIsPreparedSignedSubmittedAndItsSignatureVerified()
        {
            using (var form = Prijava(0))
            {
                Click(form, "novPaketButton");
                // The configured doctor and health centre are those the stand-in signs in.
                Assert.Equal("21001", form.PaketReceptov.Zdravnik.IdBPI);
                Assert.Equal("10001", form.PaketReceptov.Institucija.IdBPI);
                // The patient dialog must open filled in from the package, with imeTextBox equal
                // to Pacient.Ime, before the street is changed and confirmed.
                using (StandInFixture.OnDialog<EditPacient>(dialog =>
                {
                    Assert.Equal(form.PaketReceptov.Pacient.Ime, Find(dialog, "imeTextBox").Text);
                    Uredi("ulicaTextBox", "Pot na grad", "buttonOK")(dialog);
                }))
                {
                    Click(form, "pacientButton");
                }
                using (StandInFixture.OnDialog<EditInstitucija>(Uredi("ulicaTextBox", "Zdravstvena ulica", "buttonOK")))
                {
                    Click(form, "institucijaButton");
                }
                // Checking the package objects proves that buttonOK wrote the dialog edits back
                // into PaketReceptov.
                Assert.Equal("Pot na grad", form.PaketReceptov.Pacient.Naslov.Ulica);
                Assert.Equal("Zdravstvena ulica", form.PaketReceptov.Institucija.Naslov.Ulica);
                Click(form, "pripraviPaketButton");
                Assert.StartsWith("OK", Rezultat(form));
                // Indexing item 1 requires the default package to hold at least two prescribed
                // medicines. Each medicine's Id must appear in the result.
                Assert.Contains("Recept: " + form.PaketReceptov.PredpisanaZdravila[1].Id, Rezultat(form));

                TALRITIX.eHealth.IK.Model.OddajaDokumentaOdgovor odgovor;
                using (Podpisi())
                {
                    // OddajPaket is called directly with null. Its response is kept for the
                    // document and signature checks below.
                    odgovor = form.OddajPaket(null);
                }
                Assert.StartsWith("OK", Rezultat(form));
                Assert.Contains("Dokument: " + form.PaketReceptov.Id, Rezultat(form));
                // The returned Dokument holds both the default surname and the street typed
                // earlier, so the edited package is what was submitted.
                Assert.Contains("Novak", odgovor.Dokument);
                Assert.Contains("Pot na grad", odgovor.Dokument);

                // "Prikaži recept": the first prescription, read back from the register, in its window.
                using (StandInFixture.OnDialog<ViewPrescriptionForm>(dialog =>
                {
                    Assert.Equal(form.PaketReceptov.PredpisanaZdravila[0].Zdravilo.PoimenovanjeZdravila, Find(dialog, "poimenovanjeZdravilaTextBox").Text);
                    dialog.Close();
                }))
                {
                    Click(form, "prikaziReceptButton");
                }
                Assert.StartsWith("OK", Rezultat(form));

                // The untouched document verifies against its signature. Swapping "Novak" for
                // "Kovač" changes the signed text, so the second check must report "Napaka".
                form.PreveriPodpis(odgovor.Dokument, odgovor.Podpis);
                Assert.StartsWith("OK", Rezultat(form));
                form.PreveriPodpis(odgovor.Dokument.Replace("Novak", "Kovač"), odgovor.Podpis);
                Assert.StartsWith("Napaka", Rezultat(form));
            }
        }

        [Fact]
        public void DoctorDialogCancelPutsBackTheDoctor()
        {
            using (var form = Prijava(0))
            {
                Click(form, "novPaketButton");
                // Cancel after a validated edit must leave the name as "IK". The same edit
                // confirmed with buttonOK then sticks.
                using (StandInFixture.OnDialog<EditZdravnik>(Uredi("imeTextBox", "Drugo ime", "buttonCancel")))
                {
                    Click(form, "zdravnikButton");
                }
                Assert.Equal("IK", form.PaketReceptov.Zdravnik.Ime);
                using (StandInFixture.OnDialog<EditZdravnik>(Uredi("imeTextBox", "Drugo ime", "buttonOK")))
                {
                    Click(form, "zdravnikButton");
                }
                Assert.Equal("Drugo ime", form.PaketReceptov.Zdravnik.Ime);
            }
        }
    
        [Fact]
        public void SubmittedPackagesAreCancelledAndRejected()
        {
            using (var form = Prijava(0))
            {
                // The reason is typed once before the loop and used by both rounds.
                Find(form, "razlogTextBox").Text = "napačen odmerek";
                // Each round prepares and submits a fresh package, so the cancellation and the
                // rejection act on different documents.
                foreach (var gumb in new[] { "razveljaviPaketButton", "zavrniPaketButton" })
                {
                    NovPaket(form);
                    using (Podpisi())
                    {
                        form.OddajPaket(null);
                        // The click stays inside the Podpisi block, so any signature form it opens
                        // is answered too.
                        Click(form, gumb);
                    }
                    Assert.StartsWith("OK", Rezultat(form));
                }
            }
        }

        [Fact]
        public void InteractionReportCoversTheEditedMedicines()
        {
            using (var form = Prijava(0))
            {
                Click(form, "novPaketButton");
                var zdravila = (ListBox)Find(form, "zdravilaListBox");
                // The first pass edits the selected medicine. Selecting index 1 afterwards sends
                // the second code to the second item, which gives the order 000011, 000022 checked
                // below.
                foreach (var sifra in new[] { "000011", "000022" })
                {
                    using (StandInFixture.OnDialog<EditZdravilo>(Uredi("nacionalnaSifraTextBox", sifra, "buttonOK")))
                    {
                        Click(form, "zdraviloButton");
                    }
                    zdravila.SelectedIndex = 1;
                }
                Assert.Equal(new[] { "000011", "000022" }, form.PaketReceptov.PredpisanaZdravila.Select(z => z.Zdravilo.NacionalnaSifra));
                Click(form, "interakcijeButton");
                Assert.StartsWith("OK", Rezultat(form));
                // The report for this pair of codes must carry "Ocena tveganja: 3".
                Assert.Contains("Ocena tveganja: 3", Rezultat(form));
            }
        }

        [Fact]
        public void DispensingWithoutEPrescriptionOfAnInnMedicineKeepsTheDispensedMedicinesCode()
        {
            using (var form = Prijava(1))
            {
                Click(form, "novaIzdajaButton");
                // The code is saved before the prescription data are edited, to prove later that
                // preparing keeps it.
                var sifra = form.IzdajaZdravila.IzdanaZdravila[0].Zdravilo.NacionalnaSifra;
                using (StandInFixture.OnDialog<EditZdravilo>(dialog =>
                {
                    Click(dialog, "dodajUcinkovinoButton");
                    var vrstice = ((DataGridView)Find(dialog, "ucinkovineDataGridView")).Rows;
                    // The grid's placeholder new row is left out, so exactly one real row, named
                    // "Nova učinkovina", must exist after dodajUcinkovinoButton.
                    Assert.Equal("Nova učinkovina", Assert.Single(vrstice.Cast<DataGridViewRow>(), v => !v.IsNewRow).Cells["dataGridViewTextBoxColumn2"].Value);
                    // The form code is set without its own validation. The following Uredi call
                    // validates all children, so both fields are written before buttonOK.
                    Find(dialog, "farmacevtskaOblikaKodaTextBox").Text = "1";
                    Uredi("farmacevtskaOblikaTextBox", "tableta", "buttonOK")(dialog);
                }))
                using (StandInFixture.OnDialog<EditPodatkiPredpisa>(dialog =>
                {
                    ((EnumComboBoxControl)Find(dialog, "tipPredpisaEnumComboBoxControl")).ComboBox.SelectedValue = S15TipPredpisa.INN;
                    // The INN type is validated before zdraviloButton opens EditZdravilo, whose
                    // handler is registered by the outer using.
                    dialog.ValidateChildren();
                    Click(dialog, "zdraviloButton");
                    Click(dialog, "buttonOK");
                }))
                {
                    Click(form, "podatkiPredpisaButton");
                }
                // The added ingredient lands in OstaliPodatkiPredpisa.Zdravilo, not in the
                // dispensed medicine.
                Assert.Equal("Nova učinkovina", Assert.Single(form.IzdajaZdravila.IzdanaZdravila[0].OstaliPodatkiPredpisa.Zdravilo.Ucinkovine).Naziv);
                Click(form, "pripraviIzdajoButton");
                Assert.StartsWith("OK", Rezultat(form));
                // Preparing must not replace the dispensed medicine's national code with data from
                // the INN prescription edit.
                Assert.Equal(sifra, form.IzdajaZdravila.IzdanaZdravila[0].Zdravilo.NacionalnaSifra);
                using (Podpisi())
                {
                    Click(form, "podpisiIzdajoButton");
                }
                Assert.StartsWith("OK", Rezultat(form));
            }
        }

        [Fact]
        public void PackagesPrescriptionIsDispensedAtThePharmacyAndTheDispensingCancelled()
        {
            using (var form = Prijava(0))
            {
                // A package is submitted first, so there is a prescription to dispense after
                // switching institutions.
                NovPaket(form);
                using (Podpisi())
                {
                    form.OddajPaket(null);
                }
                ((ComboBox)Find(form, "institucijaComboBox")).SelectedIndex = 1;
                // Signing in again switches the same form to institution 20001 without restarting
                // it.
                Click(form, "prijavaButton");
                Assert.StartsWith("OK", Rezultat(form));

                Click(form, "novaIzdajaButton");
                // The new dispensing points at the package's first prescription through
                // IdPredpisaZdravila.
                Assert.Equal(form.PaketReceptov.PredpisanaZdravila[0].Id, form.IzdajaZdravila.IzdanaZdravila[0].IdPredpisaZdravila);
                Assert.Equal("20001", form.IzdajaZdravila.Institucija.IdBPI);
                using (StandInFixture.OnDialog<EditFarmacevt>(Uredi("priimekTextBox", "Lekarnar", "buttonOK")))
                {
                    Click(form, "farmacevtButton");
                }
                Click(form, "pripraviIzdajoButton");
                Assert.StartsWith("OK", Rezultat(form));
                Assert.Equal("Lekarnar", form.IzdajaZdravila.Farmacevt.Priimek);
                // The cancellation below reads this reason text.
                Find(form, "razlogTextBox").Text = "napaka";
                using (Podpisi())
                {
                    // Signing and cancelling share one Podpisi block, so both signature forms are
                    // answered.
                    Click(form, "podpisiIzdajoButton");
                    Assert.StartsWith("OK", Rezultat(form));
                    Click(form, "razveljaviIzdajoButton");
                    Assert.StartsWith("OK", Rezultat(form));
                }
            }
        }
    }
}
