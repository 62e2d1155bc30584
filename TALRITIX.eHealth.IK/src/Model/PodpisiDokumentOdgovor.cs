using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Odgovor storitve na oddani podpis.
    /// </summary>
    [Serializable]
    public class PodpisiDokumentOdgovor : Odgovor
    {
        public string result { get; set; }
    }
}
