using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Prikaz dokumenta (HTML).
    /// </summary>
    [Serializable]
    public class VizualizacijaOdgovor : Odgovor
    {
        public string Vizualizacija { get; set; }
    }
}
