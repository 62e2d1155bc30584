/*
 * Serializable postal address: street and house number as strings, nested Posta and Drzava
 * objects, a municipality code and a region enum.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    [Serializable]
    public class Naslov
    {
        public string Ulica { get; set; }
        public string HisnaStevilka { get; set; }
        public Posta Posta { get; set; }
        public string SifraObcine { get; set; }
        public Drzava Drzava { get; set; }
        public S34Regija Regija { get; set; }
    }
}
