using System;

namespace TALRITIX.eHealth.IK.Model.Izjeme
{
    /// <summary>
    /// Napaka v komunikaciji z oddaljeno storitvijo.
    /// </summary>
    [Serializable]
    public class KomunikacijskaIzjema : SplosnaIzjema
    {
        public KomunikacijskaIzjema(string message) : base(message) { }
    }
}
