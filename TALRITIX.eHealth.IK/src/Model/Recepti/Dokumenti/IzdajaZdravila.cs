/*
 * Describes one dispensing document, built on EHealthDocumentBase: the patient, the pharmacist,
 * the institution and the array of dispensed medicines.
 */
using System;
using TALRITIX.eHealth.IK.Model.Dokumenti;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Model.Recepti.Dokumenti
{
    /// <summary>
    /// Izdaja zdravil: zdravila, ki jih farmacevt izda pacientu v enem dokumentu.
    /// </summary>
    [Serializable]
    public class IzdajaZdravila : EHealthDocumentBase
    {
        public IzdajaZdravila()
        {
            // Set in the constructor, so a new instance starts out typed as IzdajaZdravila without
            // the caller setting TipDokumenta.
            TipDokumenta = S01TipDokumenta.IzdajaZdravila;
        }

        public Pacient Pacient { get; set; }
        public Farmacevt Farmacevt { get; set; }
        public Institucija Institucija { get; set; }
        public IzdanoZdravilo[] IzdanaZdravila { get; set; }
    }
}
