using System;

namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    /// <summary>
    /// Rezultat preverjanja zdravil na seznamu prepovedanih snovi WADA; NeznanaZdravila so nacionalne šifre,
    /// ki jih storitev ne pozna.
    /// </summary>
    [Serializable]
    public class AnalizaWADA
    {
        public string Napaka { get; set; }
        public string IdTransakcije { get; set; }
        public Status Status { get; set; }
        public WADAZdravilo[] Zdravila { get; set; }
        public string[] NeznanaZdravila { get; set; }
    }

    [Serializable]
    public class WADAZdravilo
    {
        public string Koda { get; set; }
        public string KodaCBZ { get; set; }
        public string Status { get; set; }
        public string Tip { get; set; }
        public string Opozorilo { get; set; }
        public string RazredOpozorila { get; set; }
        public bool DovoljenoIzvenTekmovanj { get; set; }
        public bool DovoljenoZaZenske { get; set; }
        public WADAResnost Resnost { get; set; }
        public WADAUcinkovina Ucinkovina { get; set; }
        public WADASekcija Sekcija { get; set; }
        public MonografijaWADA Monografija { get; set; }
    }

    [Serializable]
    public class WADAResnost
    {
        public string Raven { get; set; }
        public string Koda { get; set; }
        public string Naziv { get; set; }
    }

    [Serializable]
    public class WADAUcinkovina
    {
        public string Tip { get; set; }
        public string Koda { get; set; }
        public string Naziv { get; set; }
    }

    /// <summary>
    /// Razdelek seznama prepovedanih snovi (npr. S1).
    /// </summary>
    [Serializable]
    public class WADASekcija
    {
        public string Koda { get; set; }
        public string Naziv { get; set; }
    }

    /// <summary>
    /// Strokovna monografija snovi, kot jo storitev pošlje v XML.
    /// </summary>
    [Serializable]
    public class MonografijaWADA
    {
        public string Naslov { get; set; }
        public string Besedilo { get; set; }
    }
}
