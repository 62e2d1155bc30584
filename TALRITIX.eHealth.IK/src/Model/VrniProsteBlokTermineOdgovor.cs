using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Prosti termini za storitev.
    /// </summary>
    [Serializable]
    public class VrniProsteBlokTermineOdgovor : Odgovor
    {
        public ProstiTermin[] ProstiTermini { get; set; }
    }
}
