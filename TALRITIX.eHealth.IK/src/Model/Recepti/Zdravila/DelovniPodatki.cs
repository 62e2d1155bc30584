using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti.Zdravila
{
    /// <summary>
    /// Stanje predpisa, kot ga vodi centralni register (ni del podpisanega dokumenta).
    /// </summary>
    [Serializable]
    public class DelovniPodatki
    {
        public S07StatusRecepta Status { get; set; }
        public DateTime DatumVeljavnosti { get; set; }
        public int SteviloPreostalihPonovitev { get; set; }
        public string RazlogRazveljavitve { get; set; }
    }
}
