using System;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    /// <summary>
    /// Datum, ki je lahko tudi nepodan (null objekt).
    /// </summary>
    [Serializable]
    public class NullableDateTime : INullableDateTime
    {
        public DateTime Vrednost { get; set; }
    }
}
