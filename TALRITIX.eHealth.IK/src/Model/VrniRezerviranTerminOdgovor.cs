/*
 * Carries one RezerviranTermin under the name Termin, beside the status and messages from Odgovor.
 */
using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Rezerviran termin.
    /// </summary>
    [Serializable]
    public class VrniRezerviranTerminOdgovor : Odgovor
    {
        public RezerviranTermin Termin { get; set; }
    }
}
