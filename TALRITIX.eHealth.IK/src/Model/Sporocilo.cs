using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Sporočilo (napaka ali opozorilo) v odgovoru operacije.
    /// </summary>
    [Serializable]
    public class Sporocilo
    {
        public S11StatusOperacije Status { get; set; }
        public string Sifra { get; set; }
        public string Opis { get; set; }
        public string Id { get; set; }
        public string[] SeznamPodrobnostiNapake { get; set; }
    }
}
