/*
 * Describes one prescribed medicine line of a PaketReceptov: what is prescribed, how much and how
 * often, instructions for the patient and the pharmacist, yes/no flags, and DelovniPodatki for the
 * state the register keeps.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    /// <summary>
    /// Recept: eno predpisano zdravilo v paketu receptov.
    /// </summary>
    [Serializable]
    public class PredpisanoZdravilo
    {
        public string Id { get; set; }
        public string IdPaketaReceptov { get; set; }
        public string LokalniId { get; set; }
        public DateTime Datum { get; set; }
        public Zdravilo Zdravilo { get; set; }
        public S15TipPredpisa TipPredpisa { get; set; }
        public S03TipRecepta TipRecepta { get; set; }
        public S09VrstaRecepta VrstaRecepta { get; set; }
        public S02VrstaListine VrstaListine { get; set; }
        public S00NacinDoplacila NacinDoplacila { get; set; }
        public S16Placnik Placnik { get; set; }
        public S14RazlogObravnave RazlogObravnave { get; set; }
        public S13TipTerapije TipTerapije { get; set; }
        public S05TipKolicineZdravila TipKolicineZdravila { get; set; }
        public decimal PredpisanaKolicinaZdravila { get; set; }
        public string PredpisanaEnotaMere { get; set; }
        public string SteviloOsnovnihEnot { get; set; }
        /// <summary>
        /// Counts the prescribed repeats; the remaining count is kept separately in
        /// DelovniPodatki.SteviloPreostalihPonovitev.
        /// </summary>
        public int SteviloPredpisanihPonovitev { get; set; }
        /// <summary>
        /// Nullable, so a line can leave the frequency type unset; Frekvenca, a plain decimal, then
        /// still reads 0.
        /// </summary>
        public TipFrekvence? TipFrekvence { get; set; }
        public decimal Frekvenca { get; set; }
        public string NazivPotiUporabe { get; set; }
        public string NavodiloPacientu { get; set; }
        public string NavodiloFarmacevtu { get; set; }
        public bool NeZamenjuj { get; set; }
        public bool Nujno { get; set; }
        public bool PrekoracitevOdmerka { get; set; }
        public bool InterakcijePreverjene { get; set; }
        public bool VRokeZdravniku { get; set; }
        /// <summary>
        /// A pharmacy chosen for collection, as an Institucija; it stays null when none is set.
        /// </summary>
        public Institucija IzbranaLekarnaZaDvig { get; set; }
        public DelovniPodatki DelovniPodatki { get; set; }
    }
}
