using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Predrezervirani termini za storitev pri izvajalcu.
    /// </summary>
    [Serializable]
    public class PriklicTerminaOdgovor : Odgovor
    {
        public ProstiTermin[] ProstiTermini { get; set; }
    }
}
