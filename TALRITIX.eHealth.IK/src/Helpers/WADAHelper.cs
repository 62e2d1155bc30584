/*
 * Builds a PDF report of a WADA check with iTextSharp. CreateDocument opens an A4 document bound
 * to the caller's stream. AddWADASummary, AddUnknownMedications and AddWADAAnalysis then append
 * content in the order they are called. Closing the document is left to the caller.
 */
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using TALRITIX.eHealth.IK.Model.Interakcije;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Poročilo PDF preverjanja zdravil na seznamu prepovedanih snovi WADA: povzetek v tabeli, neznana zdravila in
    /// monografija snovi za vsako zdravilo.
    /// </summary>
    internal static class WADAHelper
    {
        /// <summary>
        /// Margins are 40 points on each side. Title and subject are set before Open, and the
        /// document is returned already open, so content can be added at once. The writer comes
        /// back through the out parameter.
        /// </summary>
        internal static Document CreateDocument(AnalizaWADA analiza, MemoryStream stream, BaseFont font, out PdfWriter writer)
        {
            var document = new Document(PageSize.A4, 40, 40, 40, 40);
            writer = PdfWriter.GetInstance(document, stream);
            document.AddTitle("WADA - prepovedane snovi v športu");
            document.AddSubject("Transakcija " + analiza.IdTransakcije);
            document.Open();
            return document;
        }

        internal static void AddWADASummary(Document document, AnalizaWADA analiza, PdfWriter writer, BaseFont font)
        {
            document.Add(new Paragraph("Zdravila in seznam prepovedanih snovi WADA", new Font(font, 16, Font.BOLD)) { SpacingAfter = 8 });
            // Six relative column widths, 2:4:2:4:3:2, so on full width the substance column gets
            // 4/17 of the table. HeaderRows = 1 repeats the heading row at the top of each page
            // the table spans.
            var tabela = new PdfPTable(new float[] { 2, 4, 2, 4, 3, 2 }) { WidthPercentage = 100, HeaderRows = 1 };
            foreach (var naslov in new[] { "Šifra", "Učinkovina", "Razdelek", "Status", "Resnost", "Izven tekmovanj" })
                tabela.AddCell(new PdfPCell(new Phrase(naslov, new Font(font, 9, Font.BOLD))));
            foreach (var z in analiza.Zdravila)
            {
                // Null fields become empty cells. The last column is derived from a bool, so it is
                // always filled.
                foreach (var celica in new[] { z.KodaCBZ, z.Ucinkovina?.Naziv, z.Sekcija?.Koda, z.Status, z.Resnost?.Naziv, z.DovoljenoIzvenTekmovanj ? "dovoljeno" : "ni dovoljeno" })
                    tabela.AddCell(new PdfPCell(new Phrase(celica ?? "", new Font(font, 9))));
            }
            document.Add(tabela);
        }

        internal static void AddUnknownMedications(Document document, string[] neznanaZdravila)
        {
            // Nothing is written when the list is null or empty.
            if (neznanaZdravila == null || neznanaZdravila.Length == 0)
                return;
            document.Add(new Paragraph("Zdravila, ki jih storitev ne pozna: " + string.Join(", ", neznanaZdravila)) { SpacingBefore = 8 });
        }

        internal static void AddWADAAnalysis(Document document, AnalizaWADA analiza, PdfWriter writer, BaseFont font)
        {
            foreach (var z in analiza.Zdravila)
            {
                // Writes one block per medication, in the same order as the summary table. A null
                // substance leaves only the code in the heading.
                document.Add(new Paragraph(z.KodaCBZ + " " + z.Ucinkovina?.Naziv, new Font(font, 12, Font.BOLD)) { SpacingBefore = 12 });
                var besedilo = new Font(font, 10);
                if (z.Sekcija != null)
                    document.Add(new Paragraph("Razdelek " + z.Sekcija.Koda + ": " + z.Sekcija.Naziv, besedilo));
                // The warning line appears only when its text is non-empty; its class is printed
                // as it is, even if null.
                if (!string.IsNullOrEmpty(z.Opozorilo))
                    document.Add(new Paragraph("Opozorilo (" + z.RazredOpozorila + "): " + z.Opozorilo, besedilo));
                // Shows the monograph title in italics, followed by its body in the plain 10-point
                // font.
                if (z.Monografija != null)
                {
                    document.Add(new Paragraph(z.Monografija.Naslov, new Font(font, 10, Font.ITALIC)));
                    document.Add(new Paragraph(z.Monografija.Besedilo, besedilo));
                }
            }
        }
    }
}
