/*
 * One active substance: a code, a name and a Jakost strength; Zdravilo lists these.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    [Serializable]
    public class Ucinkovina
    {
        public string Sifra { get; set; }
        public string Naziv { get; set; }
        public Jakost Jakost { get; set; }
    }
}
