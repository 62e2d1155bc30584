using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Priloga napotnice: vsebina, tip in naslov.
    /// </summary>
    [Serializable]
    public class VrniPrilogoOdgovor : Odgovor
    {
        public byte[] Priloga { get; set; }
        public string Tip { get; set; }
        public string Naslov { get; set; }
    }
}
