/*
 * Serializable attachment summary linked to a referral by IdNapotnice, with class, type, facility
 * and practice codes and an identification handle.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Priloga napotnice v seznamu prilog.
    /// </summary>
    [Serializable]
    public class PovzetekPriloge
    {
        public DateTime DatumNastanka { get; set; }
        public string HealthcareFacilityTypeCode { get; set; }
        public string IdNapotnice { get; set; }
        public string MetadataClassCode { get; set; }
        public string MetadataTypeCode { get; set; }
        public string PracticeSettingCode { get; set; }
        public string Naslov { get; set; }
        /// <summary>
        /// This is the same identification type that Napotnica uses.
        /// </summary>
        public IHIdentifikacija IHIdentifikacija { get; set; }
    }
}
