using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Dokumenti
{
    /// <summary>
    /// Skupni del dokumentov (paket receptov, izdaja zdravil, napotnica).
    /// </summary>
    [Serializable]
    public class EHealthDocumentBase
    {
        public string Id { get; set; }
        public S01TipDokumenta TipDokumenta { get; set; }
        public DateTime DatumDokumenta { get; set; }
    }
}
