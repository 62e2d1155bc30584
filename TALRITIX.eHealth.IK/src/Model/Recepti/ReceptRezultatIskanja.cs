/*
 * Holds one flat search row for a prescription, with the identifiers and display names of the
 * patient, doctor, institution and medicine side by side, plus its status; ReceptRezultatIskanja2
 * extends it.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti
{
    /// <summary>
    /// En najdeni recept.
    /// </summary>
    [Serializable]
    public class ReceptRezultatIskanja
    {
        public string IdPaketaReceptov { get; set; }
        /// <summary>
        /// Together with IdPaketaReceptov, this locates one medicine inside a package.
        /// </summary>
        public string IdPredpisaZdravila { get; set; }
        public DateTime DatumPredpisa { get; set; }
        public string PacientZZZSId { get; set; }
        public string PacientNaziv { get; set; }
        public string ZdravnikBPI { get; set; }
        public string ZdravnikNaziv { get; set; }
        public string InstitucijaBPI { get; set; }
        public string InstitucijaNaziv { get; set; }
        public string NacionalnaSifra { get; set; }
        public string PoimenovanjeZdravila { get; set; }
        public S07StatusRecepta Status { get; set; }
    }
}
