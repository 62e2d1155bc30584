using System;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Izdaja zdravil, kot jo je pripravil centralni register.
    /// </summary>
    [Serializable]
    public class PripraviIzdajoZdravilaOdgovor : Odgovor
    {
        public IzdajaZdravila IzdajaZdravila { get; set; }
    }
}
