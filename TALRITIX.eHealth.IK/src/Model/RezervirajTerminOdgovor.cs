/*
 * Returns the booked slot, a RezerviranTermin with patient and slot data, beside the status and
 * messages from Odgovor.
 */
using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Rezerviran termin.
    /// </summary>
    [Serializable]
    public class RezervirajTerminOdgovor : Odgovor
    {
        public RezerviranTermin RezerviranTermin { get; set; }
    }
}
