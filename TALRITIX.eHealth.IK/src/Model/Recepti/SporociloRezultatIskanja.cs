/*
 * Holds one found message about a prescription, with the sender, the sender's institution, the
 * time, the prescription and the patient, exposed through ISporociloRezultatIskanja.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti
{
    [Serializable]
    public class SporociloRezultatIskanja : ISporociloRezultatIskanja
    {
        public string Sporocilo { get; set; }
        public string PosiljateljBPI { get; set; }
        public string PosiljateljNaziv { get; set; }
        public string InstitucijaPosiljateljaBPI { get; set; }
        public string InstitucijaPosiljateljaNaziv { get; set; }
        public DateTime CasSporocila { get; set; }
        public string PredpisId { get; set; }
        public string PacientId { get; set; }
        public string PacientNaziv { get; set; }
        /// <summary>
        /// This is the only field that differs from SistemskoSporociloRezultatIskanja.
        /// </summary>
        public TipKonzultacije TipKonzultacije { get; set; }
    }
}
