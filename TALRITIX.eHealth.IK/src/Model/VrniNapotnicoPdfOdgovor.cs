using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Napotnica v obliki PDF.
    /// </summary>
    [Serializable]
    public class VrniNapotnicoPdfOdgovor : Odgovor
    {
        public byte[] NapotnicaPdf { get; set; }
        public string NapotnicaId { get; set; }
    }
}
