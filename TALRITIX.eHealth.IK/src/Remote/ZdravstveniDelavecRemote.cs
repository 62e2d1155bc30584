/*
 * Serializable, COM-hidden set of string properties plus an IsZdravnik flag, with two formatters:
 * ToString joins Ime, Priimek and IdBPI, while GetNaziv builds a trimmed display string.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Remote
{
    [Serializable]
    [ComVisible(false)]
    public class ZdravstveniDelavecRemote
    {
        public bool IsZdravnik { get; set; }

        public string IdBPI { get; set; }
        public string Ime { get; set; }
        public string Priimek { get; set; }
        public string Telefon { get; set; }
        public string Email { get; set; }
        public string Predpona { get; set; }

        public string Pripona { get; set; }

        public override string ToString()
        {
            // Null properties format as empty, e.g. Ime "A", Priimek "B", IdBPI "7" gives "A B
            // (7)".
            return string.Format("{0} {1} ({2})", Ime, Priimek, IdBPI);
        }


        public string GetNaziv()
        {

            string naziv = null;

            // Returns null when both Ime and Priimek are null or empty, even if Predpona or
            // Pripona is set.
            if (string.IsNullOrEmpty(Ime) && string.IsNullOrEmpty(Priimek))
                return null;

            naziv = Predpona;

            if (!string.IsNullOrEmpty(Ime))
                naziv += " " + Ime;

            if (!string.IsNullOrEmpty(Priimek))
                naziv += " " + Priimek;

            if (!string.IsNullOrEmpty(Pripona))
                naziv += " " + Pripona;

            // Trimming drops the leading space left when Predpona is null or empty: Ime "A",
            // Priimek "B" builds " A B", returned as "A B"; with Predpona "dr." it is "dr. A B".
            return  (naziv??string.Empty).TrimStart(' ').TrimEnd(' ');
        }

        public string VrstaZdravnika { get; set; }
    }
}
