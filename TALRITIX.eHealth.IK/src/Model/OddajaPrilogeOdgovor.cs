using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Identifikacija oddane priloge v informacijski hrbtenici.
    /// </summary>
    [Serializable]
    public class OddajaPrilogeOdgovor : Odgovor
    {
        public IHIdentifikacija IhIdentifikacija { get; set; }
    }
}
