using System;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    /// <summary>
    /// Rezultat analize interakcij: pari zdravil z interakcijo, njihove monografije in zdravila, ki jih storitev ne pozna.
    /// </summary>
    [Serializable]
    public class AnalizaInterakcij
    {
        public string Napaka { get; set; }
        public Zdravilo[] NeznanaZdravila { get; set; }
        public string IdTransakcije { get; set; }
        public Status Status { get; set; }
        public Interakcija[] Interakcije { get; set; }
        public Monografija[] Monografije { get; set; }
    }

    /// <summary>
    /// Par zdravil (ali učinkovin) z interakcijo; DokumentId je monografija para.
    /// </summary>
    [Serializable]
    public class Interakcija
    {
        public ElementInterakcije Element1 { get; set; }
        public ElementInterakcije Element2 { get; set; }
        public StopnjaTveganja StopnjaTveganja { get; set; }
        public string DokumentId { get; set; }
    }

    /// <summary>
    /// Ena stran interakcije: zdravilo, kot ga je poslal odjemalec, in učinkovine, ki sodelujejo v interakciji.
    /// </summary>
    [Serializable]
    public class ElementInterakcije
    {
        public string CbzSifra { get; set; }
        public string Ime { get; set; }
        public string GenericniId { get; set; }
        public string GlobalniId { get; set; }
        public string ZnamkaId { get; set; }
        public string CbzNaziv { get; set; }
        public int FarmacevtskaOblikaKoda { get; set; }
        public string FarmacevtskaOblikaNaziv { get; set; }
        public Ucinkovina[] Ucinkovine { get; set; }
    }

    /// <summary>
    /// Monografija interakcije: besedila storitve (v izvirnem jeziku) in iz njih prevedene ocene.
    /// </summary>
    [Serializable]
    public class Monografija
    {
        public string DokumentId { get; set; }
        public string Naslov { get; set; }
        public string Povzetek { get; set; }
        public string Tveganje { get; set; }
        public string Resnost { get; set; }
        public string Zanesljivost { get; set; }
        public string Nastop { get; set; }
        public string Razlaga { get; set; }
        public string Priporocila { get; set; }
        public string Opombe { get; set; }
        public string Clani { get; set; }
        public JakostInterakcije JakostInterakcije { get; set; }
        public OcenaZanesljivosti OcenaZanesljivosti { get; set; }
        public NastopInterakcije NastopInterakcije { get; set; }
    }
}
