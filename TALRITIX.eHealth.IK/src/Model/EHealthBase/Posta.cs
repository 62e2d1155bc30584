/*
 * Serializable post office with Sifra and Naziv strings, nested in Naslov.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    [Serializable]
    public class Posta
    {
        public string Sifra { get; set; }
        public string Naziv { get; set; }
    }
}
