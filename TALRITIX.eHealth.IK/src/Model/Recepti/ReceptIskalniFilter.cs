using System;

namespace TALRITIX.eHealth.IK.Model.Recepti
{
    /// <summary>
    /// Pogoji iskanja receptov; nepodani pogoji ne omejujejo iskanja.
    /// </summary>
    [Serializable]
    public class ReceptIskalniFilter
    {
        public string ZZZSIdPacienta { get; set; }
        public string EMSOPacienta { get; set; }
        public string ZdravnikBPI { get; set; }
        public string InstitucijaBPI { get; set; }
        public DateTime? DatumOd { get; set; }
        public DateTime? DatumDo { get; set; }
    }
}
