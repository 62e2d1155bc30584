/*
 * Holds a code, a name and a Receptura text; Zdravilo.ToString falls back to Naziv.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    [Serializable]
    public class MagistralniPripravek
    {
        public string Sifra { get; set; }
        public string Naziv { get; set; }
        public string Receptura { get; set; }
    }
}
