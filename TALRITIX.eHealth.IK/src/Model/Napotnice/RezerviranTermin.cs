/*
 * Extends ProstiTermin with a patient and two identifiers, so one object carries both the slot
 * fields and the booking details.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Rezerviran termin pacienta.
    /// </summary>
    [Serializable]
    public class RezerviranTermin : ProstiTermin
    {
        public Pacient Pacient { get; set; }
        public string IdTermina { get; set; }
        public string napotnicaId { get; set; }
    }
}
