using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Odgovor storitve na popravek napotnice.
    /// </summary>
    [Serializable]
    public class PopraviDokumentOdgovor : Odgovor
    {
        public string result { get; set; }
    }
}
