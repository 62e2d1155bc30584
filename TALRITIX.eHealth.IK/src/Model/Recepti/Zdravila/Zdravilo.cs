/*
 * Holds how one medicine is identified and named, and picks a display name from those fields.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    /// <summary>
    /// Zdravilo po nacionalni šifri, magistralni pripravek ali zdravilo po učinkovinah (INN).
    /// </summary>
    [Serializable]
    public class Zdravilo
    {
        public string NacionalnaSifra { get; set; }
        public string PoimenovanjeZdravila { get; set; }
        public string KratkoPoimenovanjeZdravila { get; set; }
        public int FarmacevtskaOblikaKoda { get; set; }
        public string FarmacevtskaOblikaNaziv { get; set; }
        public MagistralniPripravek MagistralniPripravek { get; set; }
        public Ucinkovina[] Ucinkovine { get; set; }

        public override string ToString()
        {
            // Returns the first non-null of the full name, the short name, the preparation name
            // and the national code. With both names null and MagistralniPripravek.Naziv set, that
            // Naziv is returned; an empty string is not skipped, and the result is null if all
            // four are missing.
            return PoimenovanjeZdravila ?? KratkoPoimenovanjeZdravila ?? MagistralniPripravek?.Naziv ?? NacionalnaSifra;
        }
    }
}
