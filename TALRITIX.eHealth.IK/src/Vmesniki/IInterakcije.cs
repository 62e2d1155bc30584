using System.Web.Services;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Recepti;
using TALRITIX.eHealth.IK.Model.Interakcije;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using System.Xml.Serialization;

namespace TALRITIX.eHealth.IK.Vmesniki
{
    /// <summary>
    /// Client contract for interaction, WADA anti-doping and contraindication analysis. Every typed
    /// method has a matching *XML method that takes strings and returns the response as an XML
    /// string.
    /// </summary>
    public interface IInterakcije
    {
        /// <summary>
        /// Dinamična nastavitev parametrov okolja, na katerem klice metode izvajajo
        /// </summary>
        /// <param name="okolje">Podatki o okolju kot XML string</param>
        Odgovor KonfigurirajOkolje(string okolje);

        /// <summary>
        /// Dinamična konfiguracija storitev IK aplikacije
        /// </summary>
        /// <param name="konfiguracija">Konfiguracija</param>
        Odgovor Konfiguriraj(string konfiguracija);


        /// <summary>
        /// Analiza interakcij samo za šifre zdravil
        /// </summary>
        /// <param name="stopnjaMonografije">Stopnja monografije</param>
        /// <param name="sifreZdravil">Seznam šifer zdravil</param>
        AnalizaInterakcijOdgovor AnalizaInterakcijZdravil(int stopnjaMonografije, string[] sifreZdravil);

        /// <summary>
        /// Analiza interakcij samo za šifre zdravil, uporabljajo se tudi RVUS glavni, šifre oddajne skupine, šifra delovne registracije in šifre verzij SPC
        /// </summary>
        /// <param name="stopnjaMonografije">Stopnja monografije</param>
        /// <param name="zdravila">Seznam šifer zdravil</param>
        AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovin(int stopnjaMonografije, Zdravilo[] zdravila);

        /// <summary>
        /// Izvajanje analize interakcij za trenuten predizpolnjen paket receptov in recepte v polnilu že oddanega recepta (v polnilu je samo nov recept)
        /// Uporabljajo se tudi RVUS glavni, šifre oddajne skupine, šifra delovne registracije in šifre verzij SPC
        /// </summary>
        /// <param name="stopnjaMonografije">Stopnja monografije</param>
        /// <param name="dosedanjaZdravila">Podatki o zdravilih iz dosedanjih receptov na pacientu</param>
        /// <param name="novaZdravila">Podatki o zdravilih iz trenutne predizpolnjenega paketa receptov</param>
        AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovin2(
            int stopnjaMonografije,
            Zdravilo[] dosedanjaZdravila,
            Zdravilo[] novaZdravila);

        /// <summary>
        /// Filtered form of AnalizaInterakcijZdravilInUcinkovin. The six int filters come before
        /// the drugs, and their order must match the *FilteredXML form.
        /// </summary>
        AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovinFiltered(
            int tipInterakcije,
            int stopnjaMonografije, 
            int resnost, 
            int ravenDokumentacije, 
            int obravnava,
            int nastop, 
            Zdravilo[] zdravila);

        /// <summary>
        /// Filtered form of AnalizaInterakcijZdravilInUcinkovin2. The drugs from earlier
        /// prescriptions come before the new ones, as in the unfiltered form.
        /// </summary>
        AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovin2Filtered(
            int tipInterakcije,
            int stopnjaMonografije,
            int resnost,
            int ravenDokumentacije, 
            int obravnava,
            int nastop,
            Zdravilo[] dosedanjaZdravila,
            Zdravilo[] novaZdravila);

        /// <summary>
        /// Analiza interakcij WADA znotraj zdravil in ostalih substanc v zdravilih.
        /// </summary>
        /// <param name="sifreZdravil">Seznam šifer zdravil</param>
        AnalizaWADAOdgovor AnalizaWADA(string[] sifreZdravil);

        /// <summary>
        /// Metoda pridobi dokument pregledovalca za podan dokument ID, ki je zaradi velikosti oddan v paketih.
        /// </summary>
        /// <param name="dokumentId">Identifikator dokumenta</param>
        /// <returns>Odgovor metode</returns>
        PridobiDokumentZaIdOdgovor PridobiDokumentZaId(string dokumentId);

        /// <summary>
        /// Pridobivanje seznama interpretiranih interakcij preko šifer zdravil
        /// </summary>
        /// <param name="sifreZdravil">Seznam šife zdravil</param>
        InterpretacijaInterakcijOdgovor InterpretacijaInterakcij(string[] sifreZdravil);

        /// <summary>
        /// Pridobivanje seznama interpretiranih interakcij preko zdraviil in učinkovin, v tem primeru se uporabijo tudi lastnosti RVUS glavni, šifre oddajne skupine, šifra delovne registracije in šifre verzij SPC
        /// </summary>
        /// <param name="zdravila">Seznam šifer zdravil in učinkovin z lastnostmi</param>
        InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovin(Zdravilo[] zdravila);

        /// <summary>
        /// Pridobivanje seznama optimiziranih interpretiranih interakcij
        /// </summary>
        /// <param name="dosedanjaZdravila">Šifre zdravil iz dosedanjih receptov pacienta</param>
        /// <param name="novaZdravila">Šifre zdravil iz trenutnega paketa receptov</param>
        InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovin2(
            Zdravilo[] dosedanjaZdravila,
            Zdravilo[] novaZdravila);

        /// <summary>
        /// Interpretation counterpart of AnalizaInterakcijZdravilInUcinkovinFiltered, with the same
        /// six int filters in the same order.
        /// </summary>
        InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovinFiltered(
            int tipInterakcije,
            int stopnjaMonografije, 
            int resnost, 
            int ravenDokumentacije, 
            int obravnava,
            int nastop, 
            Zdravilo[] zdravila);

        /// <summary>
        /// Interpretation counterpart of AnalizaInterakcijZdravilInUcinkovin2Filtered. Keep the two
        /// Zdravilo arrays in the order earlier drugs, then new drugs.
        /// </summary>
        InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovin2Filtered(
            int tipInterakcije,
            int stopnjaMonografije,
            int resnost,
            int ravenDokumentacije, 
            int obravnava,
            int nastop,
            Zdravilo[] dosedanjaZdravila, 
            Zdravilo[] novaZdravila); 
        
        /// <summary>
        /// Pridobivanje interpretiranih interakcij WADA za zdravila ali ostale substanc znotraj zdravil
        /// </summary>
        /// <param name="sifreZdravil">Seznam šifer zdravil</param>
        InterpretacijaWADAOdgovor InterpretacijaWADA(string[] sifreZdravil);

        /// <summary>
        /// Izvedba analize kontraindikacij na zdravilih XML
        /// </summary>
        /// <param name="zdravila">Zdravila XML oblike zdravilo[]</param>
        /// <param name="filter">Filter XML oblike kontraindikacijeFilter</param>
        AnalizaKontraindikacijOdgovor AnalizaKontraindikacijZdravil(
            Zdravilo[] zdravila, 
            KontraindikacijeFilter filter);

        /// <summary>
        /// Izvedba analize kontraindikacij na zdravilih XML
        /// </summary>
        /// <param name="dosedanjaZdravila">Zdravila iz dosedanjih receptov</param>
        /// <param name="novaZdravila">Zdravila iz predizpolnjenega paketa receptov</param>
        /// <param name="filter">Filter XML oblike kontraindikacijeFilter</param>
        AnalizaKontraindikacijOdgovor AnalizaKontraindikacijZdravil2(
            Zdravilo[] dosedanjaZdravila,
            Zdravilo[] novaZdravila, 
            KontraindikacijeFilter filter);

        /// <summary> 
        /// Pridobivanje interpretacije (angleške stavke) seznama kontraindikacij na zdravilih XML
        /// </summary>
        /// <param name="zdravila">Zdravila XML oblike zdravilo[]</param>
        /// <param name="filter">Filter XML oblike kontraindikacijeFilter</param>
        InterpretacijaKontraindikacijOdgovor InterpretacijaKontraindikacijZdravil(
            Zdravilo[] zdravila,
            KontraindikacijeFilter filter);

        /// <summary>
        /// Pridobivanje interpretacije (angleške stavke) seznama kontraindikacij na zdravilih XML
        /// </summary>
        /// <param name="dosedanjaZdravila">Zdravila iz dosedanjih receptov</param>
        /// <param name="novaZdravila">Zdravila iz predizpolnjenega paketa receptov</param>
        /// <param name="filter">Filter XML oblike kontraindikacijeFilter</param>
        InterpretacijaKontraindikacijOdgovor InterpretacijaKontraindikacijZdravil2(
            Zdravilo[] dosedanjaZdravila,
            Zdravilo[] novaZdravila,
            KontraindikacijeFilter filter);

        /// <summary>
        /// The XML forms below mirror the typed methods. Each Zdravilo[] parameter becomes string[]
        /// and each KontraindikacijeFilter becomes a string, and the result comes back as a string
        /// instead of an *Odgovor object.
        /// </summary>
        string AnalizaInterakcijZdravilXML(int stopnjaMonografije, string[] sifreZdravil);

        string AnalizaInterakcijZdravilInUcinkovinXML(int stopnjaMonografije, string[] zdravila);

        string AnalizaInterakcijZdravilInUcinkovin2XML(int stopnjaMonografije, string[] dosedanjaZdravila, string[] novaZdravila);

        /// <summary>
        /// The filter arguments are positional ints with no names on the wire, so swapping two of
        /// them still compiles but changes the query.
        /// </summary>
        string AnalizaInterakcijZdravilInUcinkovinFilteredXML(int tipInterakcije, int stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, string[] zdravila);

        string AnalizaInterakcijZdravilInUcinkovin2FilteredXML(int tipInterakcije, int stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, string[] dosedanjaZdravila, string[] novaZdravila);

        string AnalizaWADAXML(string[] sifreZdravil);

        string PridobiDokumentZaIdXML(string dokumentId);

        string InterpretacijaInterakcijXML(string[] sifreZdravil);

        string InterpretacijaInterakcijZdravilInUcinkovinXML(string[] zdravila);

        string InterpretacijaInterakcijZdravilInUcinkovin2XML(string[] dosedanjaZdravila, string[] novaZdravila);

        string InterpretacijaInterakcijZdravilInUcinkovinFilteredXML(int tipInterakcije, int stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, string[] zdravila);

        string InterpretacijaInterakcijZdravilInUcinkovin2FilteredXML(int tipInterakcije, int stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, string[] dosedanjaZdravila, string[] novaZdravila);

        string InterpretacijaWADAXML(string[] sifreZdravil);

        /// <summary>
        /// The filter is passed as an XML string of the kontraindikacijeFilter form described on
        /// the typed method.
        /// </summary>
        string AnalizaKontraindikacijZdravilXML(string[] zdravila, string filter);

        string AnalizaKontraindikacijZdravil2XML(string[] dosedanjaZdravila, string[] novaZdravila, string filter);

        string InterpretacijaKontraindikacijZdravilXML(string[] zdravila, string filter);

        string InterpretacijaKontraindikacijZdravil2XML(string[] dosedanjaZdravila, string[] novaZdravila, string filter);

        /// <summary>
        /// Both configuration methods also exist as XML forms, so a change to the environment or
        /// configuration format applies to both.
        /// </summary>
        string KonfigurirajOkoljeXML(string okolje);

        string KonfigurirajXML(string konfiguracija);
    }
}
