using System;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Paket receptov, kot ga je pripravil centralni register.
    /// </summary>
    [Serializable]
    public class PripraviPaketReceptovOdgovor : Odgovor
    {
        public PaketReceptov PaketReceptov { get; set; }
    }
}
