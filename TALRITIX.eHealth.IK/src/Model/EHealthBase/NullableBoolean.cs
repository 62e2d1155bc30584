using System;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    /// <summary>
    /// Logična vrednost, ki je lahko tudi nepodana (null objekt).
    /// </summary>
    [Serializable]
    public class NullableBoolean : INullableBoolean
    {
        public bool Vrednost { get; set; }
    }
}
