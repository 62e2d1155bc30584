using System;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    /// <summary>
    /// Jakost učinkovine: števec in imenovalec z enotama mere (npr. 500 mg / 1 tableta).
    /// </summary>
    [Serializable]
    public class Jakost
    {
        public decimal Stevec { get; set; }
        public string KodaEMStevca { get; set; }
        public string EMStevca { get; set; }
        public decimal Imenovalec { get; set; }
        public string KodaEMImenovalca { get; set; }
        public string EMImenovalca { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}/{2} {3}", Stevec, EMStevca, Imenovalec, EMImenovalca);
        }
    }
}
