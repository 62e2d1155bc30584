using System;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Paket receptov v predpomnilniku, skupaj z dokumentom CDA in njegovim podpisom.
    /// </summary>
    [Serializable]
    public class PaketReceptovCacheItem
    {
        public PaketReceptov PaketReceptov { get; set; }
        public string CDADocument { get; set; }
        public string CDASignature { get; set; }
    }
}
