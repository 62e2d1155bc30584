/*
 * Describes one medicine line in a dispensing document. The bool passed to the constructor is
 * stored once in a readonly field and exposed only through GetPripravaZdravila, outside the public
 * properties; the parameterless constructor passes false.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    /// <summary>
    /// Eno izdano zdravilo v izdaji zdravil; izdaja po predpisu (IdPaketaReceptov, IdPredpisaZdravila)
    /// ali brez elektronskega predpisa (OstaliPodatkiPredpisa).
    /// </summary>
    [Serializable]
    public class IzdanoZdravilo
    {
        /// <summary>
        /// This is a private readonly field rather than a property, so it is fixed at construction.
        /// A serializer that builds the object through the parameterless constructor and fills only
        /// public properties ends up with false.
        /// </summary>
        private readonly bool pripravaZdravila;

        /// <summary>
        /// Serves callers that create the object without arguments; it chains to the other
        /// constructor with false, so such an instance is not a preparation.
        /// </summary>
        public IzdanoZdravilo()
            : this(false)
        {
        }

        /// <summary>
        /// pripravaZdravila: predpis se le daje v pripravo (status V pripravi), zdravilo se ne izda.
        /// </summary>
        public IzdanoZdravilo(bool pripravaZdravila)
        {
            this.pripravaZdravila = pripravaZdravila;
        }

        public string Id { get; set; }
        public string IdPaketaReceptov { get; set; }
        public string IdPredpisaZdravila { get; set; }
        public string LokalniId { get; set; }
        public DateTime Datum { get; set; }
        public Zdravilo Zdravilo { get; set; }
        public S15TipPredpisa TipPredpisa { get; set; }
        public S03TipRecepta TipRecepta { get; set; }
        public S02VrstaListine VrstaListine { get; set; }
        public S00NacinDoplacila NacinDoplacila { get; set; }
        public S14RazlogObravnave RazlogObravnave { get; set; }
        public S12NacinIzdajeZdravila NacinIzdajeZdravila { get; set; }
        public S05TipKolicineZdravila TipKolicineZdravila { get; set; }
        /// <summary>
        /// The prescribed and dispensed quantities are kept apart, so a line can record an amount
        /// different from the prescribed one; nothing here checks one against the other.
        /// </summary>
        public decimal PredpisanaKolicinaZdravila { get; set; }
        public decimal IzdanaKolicinaZdravila { get; set; }
        public string PredpisanaEnotaMere { get; set; }
        public string SteviloOsnovnihEnot { get; set; }
        public int SteviloPredpisanihPonovitev { get; set; }
        public string NazivPotiUporabe { get; set; }
        public string NavodiloPacientu { get; set; }
        public string ObvestiloZdravniku { get; set; }
        public string RazlogPresegaNPV { get; set; }
        public bool InterakcijePreverjene { get; set; }
        public bool ZamenjavaPredpisanegaZdravila { get; set; }
        public bool IzdajaBrezElektronskegaPredpisa { get; set; }
        public PodatkiPredpisa OstaliPodatkiPredpisa { get; set; }

        public bool GetPripravaZdravila()
        {
            return pripravaZdravila;
        }
    }
}
