/*
 * Serializable organization record with identifiers, contact data, a nested Naslov and two
 * activity codes; ToString shows Naziv followed by IdBPI in parentheses.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    /// <summary>
    /// Organizacija (zdravstveni zavod, lekarna), določena s šifro BPI.
    /// </summary>
    [Serializable]
    public class Institucija
    {
        public string Id { get; set; }
        public string IdBPI { get; set; }
        public string Naziv { get; set; }
        public string KodaLokacije { get; set; }
        public string Telefon { get; set; }
        public string SpletnaStranURL { get; set; }
        public Naslov Naslov { get; set; }
        public string SifraDejavnosti1 { get; set; }
        public string SifraDejavnosti2 { get; set; }

        public override string ToString()
        {
            // Null parts format as empty text, so Naziv "ZD" with IdBPI null gives "ZD ()".
            return string.Format("{0} ({1})", Naziv, IdBPI);
        }
    }
}
