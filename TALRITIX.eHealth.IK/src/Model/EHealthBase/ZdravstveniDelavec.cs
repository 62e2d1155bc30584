using System;
using System.Linq;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    /// <summary>
    /// Zdravstveni delavec (zdravnik, farmacevt), določen s šifro BPI.
    /// </summary>
    [Serializable]
    public class ZdravstveniDelavec
    {
        public string IdBPI { get; set; }
        public string Ime { get; set; }
        public string Priimek { get; set; }
        public string Telefon { get; set; }
        public string Email { get; set; }
        public string Predpona { get; set; }
        public string Pripona { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} ({2})", Ime, Priimek, IdBPI);
        }

        /// <summary>
        /// Predpona, Ime, Priimek in Pripona, ločeni s presledkom; null, če ni ne imena ne priimka.
        /// </summary>
        public string GetNaziv()
        {
            if (string.IsNullOrEmpty(Ime) && string.IsNullOrEmpty(Priimek))
                return null;

            return string.Join(" ", new[] { Predpona, Ime, Priimek, Pripona }.Where(s => !string.IsNullOrEmpty(s)));
        }
    }
}
