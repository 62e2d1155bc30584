using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Podpisani dokument (HL7) in njegov podpis (XMLDSig).
    /// </summary>
    [Serializable]
    public class PodpisOdgovor : Odgovor
    {
        public string Podpis { get; set; }
        public string Dokument { get; set; }
    }
}
