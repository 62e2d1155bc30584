/*
 * Builds the drug-interaction PDF report with iTextSharp. Fonts live in static fields that
 * DefineStyles fills, so it must run after CreateDocument and before any method that writes text.
 * The Translate methods turn a monograph's English severity, reliability and onset words into
 * enums, which the summary and headers read. AddInterpretationSummary writes the overall risk, the
 * pair table and the legend, and returns the distinct monograph ids in table order. Each id can
 * then be rendered with AddHtmlInterpretationDocumentHeader, which starts a new page, followed by
 * AddHtmlInterpretationDocument.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using TALRITIX.eHealth.IK.Model.Interakcije;
using TALRITIX.eHealth.IK.Properties;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Poročilo PDF analize interakcij: povzetek parov z ikonami tveganja, jakosti, zanesljivosti in nastopa, nato
    /// monografija vsakega para, kot jo vrne storitev v HTML.
    /// </summary>
    internal static class InterpretationHelper
    {
        /// <summary>
        /// Null until DefineStyles runs. Being static, they are shared by every report built in the
        /// process.
        /// </summary>
        private static Font naslovFont, podnaslovFont, besediloFont, krepkoFont;

        /// <summary>
        /// The writer from GetInstance is not kept, since nothing in this report draws directly on
        /// the page.
        /// </summary>
        internal static Document CreateDocument(AnalizaInterakcij analiza, MemoryStream stream)
        {
            var document = new Document(PageSize.A4, 40, 40, 40, 40);
            PdfWriter.GetInstance(document, stream);
            document.AddTitle("Interpretacija interakcij zdravil");
            document.AddSubject("Transakcija " + analiza.IdTransakcije);
            document.Open();
            return document;
        }

        internal static void DefineStyles(Document document)
        {
            // Cp1250 is the Central European Windows code page, so letters such as č, š and ž can
            // be shown. The standard Helvetica fonts are not embedded.
            var bf = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1250", BaseFont.NOT_EMBEDDED);
            var bfKrepko = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, "Cp1250", BaseFont.NOT_EMBEDDED);
            naslovFont = new Font(bfKrepko, 16);
            podnaslovFont = new Font(bfKrepko, 12);
            besediloFont = new Font(bf, 9);
            krepkoFont = new Font(bfKrepko, 9);
        }

        /// <summary>
        /// Povzetek: najvišje tveganje, tabela parov (od najvišjega tveganja navzdol), zdravila brez podatkov in
        /// legenda. Vrne id-je monografij v vrstnem redu tabele in najvišjo stopnjo tveganja (A, če parov ni).
        /// </summary>
        internal static void AddInterpretationSummary(Document document, AnalizaInterakcij analiza, out List<string> documentIdList, out StopnjaTveganja maxStopnjaTveganja)
        {
            // A null pair list counts as empty. Sorting by descending risk puts the worst pair
            // first, which is why its level is taken as the maximum. With no pairs the maximum is
            // A.
            var interakcije = (analiza.Interakcije ?? new Interakcija[0]).OrderByDescending(i => i.StopnjaTveganja).ToList();
            maxStopnjaTveganja = interakcije.Count > 0 ? interakcije[0].StopnjaTveganja : StopnjaTveganja.A;
            // Keeps the first occurrence of each non-empty id, so numbering follows table order.
            // If rows one and three share a monograph and row two has another, rows one and three
            // show 1 and row two shows 2.
            documentIdList = interakcije.Select(i => i.DokumentId).Where(id => !string.IsNullOrEmpty(id)).Distinct().ToList();

            document.Add(new Paragraph("Interpretacija interakcij zdravil", naslovFont));
            document.Add(new Paragraph("Datum: " + DateTime.Now.ToString("d.M.yyyy HH:mm") + "   Transakcija: " + analiza.IdTransakcije, besediloFont));

            var ocena = new PdfPTable(new float[] { 1, 12 }) { WidthPercentage = 100, SpacingBefore = 10, SpacingAfter = 10 };
            // Chooses the icon for the overall level: D and above give the error icon, C the
            // warning icon, and lower levels the info icon.
            ocena.AddCell(ImageCell(maxStopnjaTveganja >= StopnjaTveganja.D ? "Risk_error" : maxStopnjaTveganja == StopnjaTveganja.C ? "Risk_warning" : "Risk_info"));
            ocena.AddCell(TextCell("Najvišja stopnja tveganja: " + maxStopnjaTveganja + "   Število interakcij: " + interakcije.Count, podnaslovFont));
            document.Add(ocena);

            var tabela = new PdfPTable(new float[] { 2, 5, 5, 4, 3, 2 }) { WidthPercentage = 100, HeaderRows = 1 };
            foreach (var naslov in new[] { "Tveganje", "Zdravilo 1", "Zdravilo 2", "Jakost / zanesljivost", "Nastop", "Monogr." })
                tabela.AddCell(TextCell(naslov, krepkoFont));
            foreach (var interakcija in interakcije)
            {
                var monografija = FindMonografija(analiza, interakcija.DokumentId);
                // The risk icon's resource name comes from the level's numeric value, so a level
                // with value 3 loads ki_3. The level letter is printed under the icon.
                tabela.AddCell(ImageCell("ki_" + (int)interakcija.StopnjaTveganja, interakcija.StopnjaTveganja.ToString()));
                tabela.AddCell(TextCell(Opis(interakcija.Element1), besediloFont));
                tabela.AddCell(TextCell(Opis(interakcija.Element2), besediloFont));
                // Without a matching monograph, the strength and onset cells stay empty, which
                // keeps the row at six cells.
                if (monografija != null)
                {
                    tabela.AddCell(ImageCell(JakostZanesljivostSlika(monografija), monografija.JakostInterakcije.GetDescription() + " / " + monografija.OcenaZanesljivosti.GetDescription()));
                    // An onset of Null gives an empty cell. Otherwise Hitro selects the rapid icon
                    // and any other value the delayed one.
                    tabela.AddCell(monografija.NastopInterakcije == NastopInterakcije.Null ? TextCell("", besediloFont)
                        : ImageCell(monografija.NastopInterakcije == NastopInterakcije.Hitro ? "Onset_rapid" : "Onset_delayed", monografija.NastopInterakcije.GetDescription()));
                }
                else
                {
                    tabela.AddCell(TextCell("", besediloFont));
                    tabela.AddCell(TextCell("", besediloFont));
                }
                // Shows the 1-based position of the pair's id in documentIdList. Pairs without an
                // id get an empty cell.
                tabela.AddCell(TextCell(documentIdList.Contains(interakcija.DokumentId) ? (documentIdList.IndexOf(interakcija.DokumentId) + 1).ToString() : "", besediloFont));
            }
            document.Add(tabela);

            if (analiza.NeznanaZdravila != null && analiza.NeznanaZdravila.Length > 0)
            {
                document.Add(new Paragraph("Zdravila, za katera storitev nima podatkov (niso bila preverjena):", krepkoFont) { SpacingBefore = 10 });
                foreach (var zdravilo in analiza.NeznanaZdravila)
                    document.Add(new Paragraph(zdravilo.NacionalnaSifra + " " + zdravilo.PoimenovanjeZdravila, besediloFont));
            }

            document.Add(new Paragraph("Legenda", krepkoFont) { SpacingBefore = 10 });
            document.Add(PdfImage("Legend"));
        }

        /// <summary>
        /// Starts each monograph on a new page. The heading uses the first pair that references
        /// this id; if none does, only the number is shown and the risk line is skipped.
        /// </summary>
        internal static void AddHtmlInterpretationDocumentHeader(Document document, string documentId, AnalizaInterakcij analiza, int stevilka)
        {
            document.NewPage();
            var interakcija = (analiza.Interakcije ?? new Interakcija[0]).FirstOrDefault(i => i.DokumentId == documentId);
            document.Add(new Paragraph(stevilka + ". monografija" + (interakcija == null ? "" : ": " + Opis(interakcija.Element1) + " – " + Opis(interakcija.Element2)), podnaslovFont));
            var monografija = FindMonografija(analiza, documentId);
            if (interakcija != null)
                document.Add(new Paragraph("Stopnja tveganja: " + interakcija.StopnjaTveganja
                    + (monografija == null ? "" : "   Jakost: " + monografija.JakostInterakcije.GetDescription() + "   Zanesljivost: " + monografija.OcenaZanesljivosti.GetDescription()
                        + (monografija.NastopInterakcije == NastopInterakcije.Null ? "" : "   Nastop: " + monografija.NastopInterakcije.GetDescription())), besediloFont) { SpacingAfter = 8 });
        }

        /// <summary>
        /// Monografija v HTML, izrisana s preprostim razčlenjevalnikom HTML knjižnice iTextSharp.
        /// </summary>
        internal static void AddHtmlInterpretationDocument(Document document, string html)
        {
            var styles = new StyleSheet();
            // Per-tag styles for the simple HTML parser: body text in Helvetica with Cp1250
            // encoding at 9 pt, and h1 and h2 in bold at 12 and 10 pt.
            styles.LoadTagStyle("body", "face", BaseFont.HELVETICA);
            styles.LoadTagStyle("body", "encoding", "Cp1250");
            styles.LoadTagStyle("body", "size", "9pt");
            styles.LoadTagStyle("h1", "face", BaseFont.HELVETICA_BOLD);
            styles.LoadTagStyle("h1", "size", "12pt");
            styles.LoadTagStyle("h2", "face", BaseFont.HELVETICA_BOLD);
            styles.LoadTagStyle("h2", "size", "10pt");
            // The whole HTML is parsed into a list first, then each element is added in order to
            // the open document.
            foreach (var element in HtmlWorker.ParseToList(new StringReader(html), styles))
                document.Add(element);
        }

        internal static void TranslateJakostInterakcijeFromMonografija(Monografija monografija)
        {
            // Case and surrounding spaces are ignored. Null and any unrecognised value become
            // Zanemarljiva, so the strength is always set.
            switch ((monografija.Resnost ?? "").Trim().ToLowerInvariant())
            {
                case "major": monografija.JakostInterakcije = JakostInterakcije.Velika; break;
                case "moderate": monografija.JakostInterakcije = JakostInterakcije.Zmerna; break;
                case "minor": monografija.JakostInterakcije = JakostInterakcije.Majhna; break;
                default: monografija.JakostInterakcije = JakostInterakcije.Zanemarljiva; break;
            }
        }

        internal static void TranslateOcenaZanesljivostiFromMonografija(Monografija monografija)
        {
            // Matching works as for strength. Null or any other word gives Slaba.
            switch ((monografija.Zanesljivost ?? "").Trim().ToLowerInvariant())
            {
                case "excellent": monografija.OcenaZanesljivosti = OcenaZanesljivosti.Odlicna; break;
                case "good": monografija.OcenaZanesljivosti = OcenaZanesljivosti.ZeloDobra; break;
                case "fair": monografija.OcenaZanesljivosti = OcenaZanesljivosti.Dobra; break;
                default: monografija.OcenaZanesljivosti = OcenaZanesljivosti.Slaba; break;
            }
        }

        internal static void TranslateNastopFromMonografija(Monografija monografija)
        {
            // Null or an unrecognised word gives NastopInterakcije.Null, which the summary shows
            // as an empty onset cell and the header leaves out.
            switch ((monografija.Nastop ?? "").Trim().ToLowerInvariant())
            {
                case "rapid": monografija.NastopInterakcije = NastopInterakcije.Hitro; break;
                case "delayed": monografija.NastopInterakcije = NastopInterakcije.ZZamikom; break;
                default: monografija.NastopInterakcije = NastopInterakcije.Null; break;
            }
        }

        /// <summary>
        /// Slika iz virov knjižnice (Properties.Resources) kot slika PDF.
        /// </summary>
        internal static Image PdfImage(string resourceName)
        {
            // Resources hold bitmaps, so each is re-encoded to PNG bytes for iText. ToArray copies
            // the bytes before the stream and bitmap are disposed.
            using (var bitmap = (System.Drawing.Bitmap)Resources.ResourceManager.GetObject(resourceName, Resources.Culture))
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                return Image.GetInstance(png.ToArray());
            }
        }

        private static Monografija FindMonografija(AnalizaInterakcij analiza, string documentId)
        {
            // Matches by id and returns the first match. Returns null when nothing matches or the
            // list is missing.
            return (analiza.Monografije ?? new Monografija[0]).FirstOrDefault(m => m.DokumentId == documentId);
        }

        /// <summary>
        /// Ime slike S_{jakost}_R_{zanesljivost}: jakost NA, MI, MO, MA in zanesljivost 25, 50, 75, 100 %.
        /// </summary>
        private static string JakostZanesljivostSlika(Monografija monografija)
        {
            // The strength's numeric value indexes the four codes, and a reliability value v gives
            // (v + 1) * 25. For example, strength 2 and reliability 1 give S_MO_R_50.
            return "S_" + new[] { "NA", "MI", "MO", "MA" }[(int)monografija.JakostInterakcije] + "_R_" + ((int)monografija.OcenaZanesljivosti + 1) * 25;
        }

        private static string Opis(ElementInterakcije element)
        {
            if (element == null)
                return "";
            // Prefers CbzNaziv over Ime, and appends Ime in parentheses only when it differs. Code
            // 123, CbzNaziv A and Ime B give "123 A (B)"; without Cbz data the result is just Ime.
            var naziv = element.CbzNaziv ?? element.Ime;
            return (element.CbzSifra != null ? element.CbzSifra + " " : "") + naziv + (element.Ime != null && element.Ime != naziv ? " (" + element.Ime + ")" : "");
        }

        private static PdfPCell TextCell(string text, Font font)
        {
            return new PdfPCell(new Phrase(text, font)) { Padding = 3 };
        }

        /// <summary>
        /// The image is added as an element at zero offset, with optional caption text below it in
        /// the body font.
        /// </summary>
        private static PdfPCell ImageCell(string resourceName, string text = null)
        {
            var cell = new PdfPCell { Padding = 3 };
            cell.AddElement(new Chunk(PdfImage(resourceName), 0, 0));
            if (text != null)
                cell.AddElement(new Phrase(text, besediloFont));
            return cell;
        }
    }
}
