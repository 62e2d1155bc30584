using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Naslov spletne strani za oddajo vloge za dodelitev pravic.
    /// </summary>
    [Serializable]
    public class VrniUrlZaOddajoVlogeOdgovor : Odgovor
    {
        public string Url { get; set; }
    }
}
