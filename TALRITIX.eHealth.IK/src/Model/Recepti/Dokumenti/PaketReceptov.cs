/*
 * Describes one prescription package, built on EHealthDocumentBase: the patient, the doctor, the
 * institution and the array of prescribed medicines.
 */
using System;
using TALRITIX.eHealth.IK.Model.Dokumenti;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Model.Recepti.Dokumenti
{
    /// <summary>
    /// Paket receptov: recepti, ki jih zdravnik predpiše pacientu v enem dokumentu.
    /// </summary>
    [Serializable]
    public class PaketReceptov : EHealthDocumentBase
    {
        public PaketReceptov()
        {
            // Set here, so a new package starts out typed as PaketReceptov, which tells it apart
            // from an IzdajaZdravila built on the same base class.
            TipDokumenta = S01TipDokumenta.PaketReceptov;
        }

        public Pacient Pacient { get; set; }
        public Zdravnik Zdravnik { get; set; }
        public Institucija Institucija { get; set; }
        public PredpisanoZdravilo[] PredpisanaZdravila { get; set; }
    }
}
