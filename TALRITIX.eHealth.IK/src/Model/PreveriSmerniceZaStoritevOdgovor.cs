using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Smernica za napotitev na storitev.
    /// </summary>
    [Serializable]
    public class PreveriSmerniceZaStoritevOdgovor : Odgovor
    {
        public string SmernicaId { get; set; }
        public string Opis { get; set; }
    }
}
