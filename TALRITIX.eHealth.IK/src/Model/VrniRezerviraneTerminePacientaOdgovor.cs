/*
 * Carries an array of RezerviranTermin with no default value, so it is null until set, unlike
 * SeznamSporocil.
 */
using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Rezervirani termini pacienta.
    /// </summary>
    [Serializable]
    public class VrniRezerviraneTerminePacientaOdgovor : Odgovor
    {
        public RezerviranTermin[] Termini { get; set; }
    }
}
