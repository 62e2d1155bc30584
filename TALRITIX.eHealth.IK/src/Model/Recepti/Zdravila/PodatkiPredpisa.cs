using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    /// <summary>
    /// Podatki predpisa pri izdaji brez elektronskega predpisa (npr. po papirnem receptu).
    /// </summary>
    [Serializable]
    public class PodatkiPredpisa
    {
        public S15TipPredpisa TipPredpisa { get; set; }
        public Zdravnik Zdravnik { get; set; }
        public Institucija Institucija { get; set; }
        public Zdravilo Zdravilo { get; set; }
    }
}
