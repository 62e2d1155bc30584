/*
 * Serializable pair of strings for a country: Sifra and Naziv.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    [Serializable]
    public class Drzava
    {
        public string Sifra { get; set; }
        public string Naziv { get; set; }
    }
}
