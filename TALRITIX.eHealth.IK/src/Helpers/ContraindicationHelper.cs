/*
 * Builds the contraindication PDF report with iTextSharp. CreateDocument opens an A4 document on
 * the caller's stream and returns the writer, which Line needs for drawing. AddPatientSummary
 * writes the patient data, one table row per medication and the medications without service data,
 * then ends the page. AddMedicationReport is then called per medication and writes four category
 * sections through Razdelek, each finding with its level, answer and monograph details. All text
 * uses the BaseFont passed in, so that font's encoding decides which letters render.
 */
using System;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Interakcije;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Poročilo PDF analize kontraindikacij: povzetek o pacientu in zdravilih, nato za vsako zdravilo ugotovitve
    /// po nosečnosti, dojenju, starosti in spolu z monografijo storitve.
    /// </summary>
    internal static class ContraindicationHelper
    {
        /// <summary>
        /// Margins are 40 points on every side. The document is opened here, so content can be
        /// added at once, and nothing here closes it.
        /// </summary>
        internal static Document CreateDocument(Kontraindikacije kontraindikacije, MemoryStream stream, BaseFont font, out PdfWriter writer)
        {
            var document = new Document(PageSize.A4, 40, 40, 40, 40);
            writer = PdfWriter.GetInstance(document, stream);
            document.AddTitle("Kontraindikacije zdravil");
            document.AddSubject("Transakcija " + kontraindikacije.IdTransakcije);
            document.Open();
            return document;
        }

        internal static void AddPatientSummary(Document document, Kontraindikacije kontraindikacije, KontraindikacijeFilter filter, PdfWriter writer, BaseFont font)
        {
            document.Add(new Paragraph("Kontraindikacije zdravil", new Font(font, 16, Font.BOLD)));
            Line(writer, document);
            var besedilo = new Font(font, 10);
            document.Add(new Paragraph("Pacient", new Font(font, 12, Font.BOLD)) { SpacingBefore = 8 });
            // Birth date and expected delivery date appear only when their Specified flags are
            // set, written as day.month.year without leading zeros.
            document.Add(new Paragraph("Spol: " + filter.Spol.GetDescription()
                + (filter.DatumRojstvaSpecified ? "   Datum rojstva: " + filter.DatumRojstva.ToString("d.M.yyyy") : "")
                + "   Nosečnost: " + (filter.Nosecnost ? "da" : "ne")
                + (filter.PricakovanDatumRojstvaSpecified ? " (pričakovan porod " + filter.PricakovanDatumRojstva.ToString("d.M.yyyy") + ")" : "")
                + "   Dojenje: " + (filter.Dojenje ? "da" : "ne"), besedilo));

            document.Add(new Paragraph("Zdravila", new Font(font, 12, Font.BOLD)) { SpacingBefore = 8 });
            // The seven relative column widths match the seven headers, and HeaderRows = 1 repeats
            // the header row when the table breaks across pages.
            var tabela = new PdfPTable(new float[] { 2, 6, 2, 2, 2, 2, 4 }) { WidthPercentage = 100, HeaderRows = 1, SpacingBefore = 4 };
            foreach (var naslov in new[] { "Šifra", "Zdravilo", "Nosečnost", "Dojenje", "Starost", "Spol", "Najvišja stopnja" })
                tabela.AddCell(new PdfPCell(new Phrase(naslov, new Font(font, 9, Font.BOLD))));
            foreach (var zdravilo in kontraindikacije.KontraindikacijeZdravilo)
            {
                // Flattens the findings of all four categories, skipping null arrays, so the last
                // column can show the highest level across them. With no findings at all the cell
                // stays empty instead of calling Max on an empty list.
                var vse = new[] { zdravilo.Nosecnost, zdravilo.Dojenje, zdravilo.Starost, zdravilo.Spol }.Where(p => p != null).SelectMany(p => p).ToList();
                // Count columns show an empty cell for a null array but "0" for an empty one (see
                // Stevilo).
                foreach (var celica in new[] { zdravilo.Zdravilo, zdravilo.Naziv, Stevilo(zdravilo.Nosecnost), Stevilo(zdravilo.Dojenje), Stevilo(zdravilo.Starost), Stevilo(zdravilo.Spol),
                    vse.Count == 0 ? "" : vse.Max(p => p.Stopnja).GetDescription() })
                    tabela.AddCell(new PdfPCell(new Phrase(celica, new Font(font, 9))));
            }
            document.Add(tabela);

            if (kontraindikacije.NeznanaZdravila != null && kontraindikacije.NeznanaZdravila.Length > 0)
                document.Add(new Paragraph("Zdravila, za katera storitev nima podatkov: "
                    + string.Join(", ", kontraindikacije.NeznanaZdravila.Select(z => z.NacionalnaSifra + " " + z.PoimenovanjeZdravila)), besedilo) { SpacingBefore = 8 });
            // Ends the summary page, so the first medication report starts on a fresh page.
            document.NewPage();
        }

        /// <summary>
        /// Writes on the current page without starting a new one, so consecutive reports follow
        /// each other unless pages are broken elsewhere. The sex heading includes the patient's sex
        /// from the filter.
        /// </summary>
        internal static void AddMedicationReport(Document document, KontraindikacijaZdravilo zdravilo, KontraindikacijeFilter filter, PdfWriter writer, BaseFont font)
        {
            document.Add(new Paragraph(zdravilo.Naziv + " (" + zdravilo.Zdravilo + ")", new Font(font, 14, Font.BOLD)));
            Line(writer, document);
            Razdelek(document, "Nosečnost", zdravilo.Nosecnost, font);
            Razdelek(document, "Dojenje", zdravilo.Dojenje, font);
            Razdelek(document, "Starost", zdravilo.Starost, font);
            Razdelek(document, "Spol (" + filter.Spol.GetDescription() + ")", zdravilo.Spol, font);
        }

        private static void Razdelek(Document document, string naslov, KontraindikacijaPodatki[] podatki, BaseFont font)
        {
            var besedilo = new Font(font, 10);
            document.Add(new Paragraph(naslov, new Font(font, 12, Font.BOLD)) { SpacingBefore = 8 });
            // A null or empty category still gets its heading, followed by a no-data line.
            if (podatki == null || podatki.Length == 0)
            {
                document.Add(new Paragraph("Ni podatkov.", besedilo));
                return;
            }
            foreach (var p in podatki)
            {
                // The level description forms the bold line, and the answer is appended after a
                // colon only when present. Findings without a monograph end here.
                document.Add(new Paragraph(p.Stopnja.GetDescription() + (string.IsNullOrEmpty(p.Odgovor) ? "" : ": " + p.Odgovor), new Font(font, 10, Font.BOLD)));
                var m = p.Monografija;
                if (m == null)
                    continue;
                if (!string.IsNullOrEmpty(m.Naslov))
                    document.Add(new Paragraph(m.Naslov, new Font(font, 10, Font.ITALIC)));
                if (!string.IsNullOrEmpty(m.Besedilo))
                    document.Add(new Paragraph(m.Besedilo, besedilo));
                if (m.placentaltransfers != null && m.placentaltransfers.placentaltransfer != null)
                {
                    // The selected option's position in the option list becomes the
                    // StopnjaPlacentalTransfer value. With three options and the second selected,
                    // index 1 gives the member with value 1, and a selection not in the list gives
                    // Neznano.
                    var indeks = Array.IndexOf(m.placentaltransfers.placentaltransfer, m.placentaltransfers.selected);
                    document.Add(new Paragraph("Prehod skozi placento: " + (indeks < 0 ? StopnjaPlacentalTransfer.Neznano : (StopnjaPlacentalTransfer)indeks), besedilo));
                }
                // Null-conditional access means a missing option group, like an empty selection,
                // adds no line.
                Izbira(document, "Izločanje v mleko", m.breastfeedingexcreteds?.selected, besedilo);
                Izbira(document, "Ocena AAP", m.breastfeedingaaps?.selected, besedilo);
                Izbira(document, "Ocena za dojenje", m.breastfeedingratings?.selected, besedilo);
                Izbira(document, "Resnost", m.severitylevels?.selected, besedilo);
            }
        }

        private static void Izbira(Document document, string naslov, string izbira, Font font)
        {
            if (!string.IsNullOrEmpty(izbira))
                document.Add(new Paragraph(naslov + ": " + izbira, font));
        }

        private static string Stevilo(KontraindikacijaPodatki[] podatki)
        {
            return podatki == null ? "" : podatki.Length.ToString();
        }

        /// <summary>
        /// Vodoravna črta pod naslovom, na trenutni višini strani.
        /// </summary>
        private static void Line(PdfWriter writer, Document document)
        {
            // Draws on the direct content two points below the current writing position, from
            // margin to margin. The blank paragraph then moves the writing position down, so
            // following text does not sit on the line.
            var y = writer.GetVerticalPosition(false) - 2;
            var cb = writer.DirectContent;
            cb.MoveTo(document.LeftMargin, y);
            cb.LineTo(document.PageSize.Width - document.RightMargin, y);
            cb.Stroke();
            document.Add(new Paragraph(" "));
        }
    }
}
