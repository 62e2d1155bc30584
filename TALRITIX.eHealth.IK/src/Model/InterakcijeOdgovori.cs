/*
 * Response types for the interaction, contraindication and WADA services. Each inherits Odgovor,
 * and all except PridobiDokumentZaIdOdgovor also implement a matching interface. Analysis
 * responses carry the parsed result object, interpretation responses carry a PDF as raw bytes, and
 * the document lookup carries HTML text.
 */
using System;
using TALRITIX.eHealth.IK.Model.Interakcije;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Odgovor analize interakcij.
    /// </summary>
    [Serializable]
    public class AnalizaInterakcijOdgovor : Odgovor, IAnalizaInterakcijOdgovor
    {
        public AnalizaInterakcij AnalizaInterakcij { get; set; }
    }

    /// <summary>
    /// Odgovor interpretacije interakcij: poročilo PDF in najvišja stopnja tveganja (0..4 za A..X).
    /// </summary>
    [Serializable]
    public class InterpretacijaInterakcijOdgovor : Odgovor, IInterpretacijaInterakcijOdgovor
    {
        /// <summary>
        /// Raw PDF bytes, unlike the Base64 string in IzbiraCertifikataOdgovor.
        /// </summary>
        public byte[] PdfDokument { get; set; }
        /// <summary>
        /// When mapping back to letters, use the same 0..4 order as A..X; for example, 2 stands for
        /// C.
        /// </summary>
        public int OcenaTveganja { get; set; }
    }

    [Serializable]
    public class AnalizaKontraindikacijOdgovor : Odgovor, IAnalizaKontraindikacijOdgovor
    {
        public Kontraindikacije Kontraindikacije { get; set; }
    }

    [Serializable]
    public class InterpretacijaKontraindikacijOdgovor : Odgovor, IInterpretacijaKontraindikacijOdgovor
    {
        public byte[] PdfDokument { get; set; }
    }

    [Serializable]
    public class AnalizaWADAOdgovor : Odgovor, IAnalizaWADAOdgovor
    {
        public AnalizaWADA AnalizaWADA { get; set; }
    }

    [Serializable]
    public class InterpretacijaWADAOdgovor : Odgovor, IInterpretacijaWADAOdgovor
    {
        public byte[] PdfDokument { get; set; }
    }

    /// <summary>
    /// Odgovor s HTML monografijo interakcije za id dokumenta.
    /// </summary>
    [Serializable]
    public class PridobiDokumentZaIdOdgovor : Odgovor
    {
        public string HtmlDokument { get; set; }
    }
}
