/*
 * Serializable referral summary for lists, carrying ids, the doctor's name, status, appointment,
 * service and validity data. Optional dates take two forms, a DateTime paired with a bool flag or
 * a NullableDateTime object.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Napotnica v seznamu napotnic.
    /// </summary>
    [Serializable]
    public class PovzetekNapotnice
    {
        public DateTime DatumNastanka { get; set; }
        public string Id { get; set; }
        public string PacientId { get; set; }
        public string PacientZZZSId { get; set; }
        public string ZdravnikId { get; set; }
        public string ZdravnikIme { get; set; }
        public string ZdravnikPriimek { get; set; }
        public S26StatusNapotnice Status { get; set; }
        public string IdTermina { get; set; }
        /// <summary>
        /// Read DatumTermina together with DatumTerminaDolocen, since a DateTime cannot be null.
        /// </summary>
        public DateTime DatumTermina { get; set; }
        public bool DatumTerminaDolocen { get; set; }
        public string SifraRazlogaNapotitve { get; set; }
        public string SifraStoritve { get; set; }
        public string UstanovaID { get; set; }
        public DateTime DatumNaslKontrolnegaPregleda { get; set; }
        public bool DatumNaslKontrolnegaPregledaDolocen { get; set; }
        /// <summary>
        /// Here a missing date is a null NullableDateTime rather than a flag.
        /// </summary>
        public NullableDateTime DatumVeljavnostiOd { get; set; }
        public NullableDateTime DatumVeljavnostiDo { get; set; }
        public S22StopnjaNujnosti Nujnost { get; set; }
    }
}
