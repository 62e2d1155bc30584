/*
 * Provider or referrer given as an institution plus a health worker, with a public-network flag
 * and the referral kind.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Izvajalec (ali napotovalec): zdravnik in organizacija.
    /// </summary>
    [Serializable]
    public class Izvajalec
    {
        public Institucija Institucija { get; set; }
        /// <summary>
        /// Typed as the base class, so it can also hold a Zdravnik.
        /// </summary>
        public ZdravstveniDelavec Zdravnik { get; set; }
        public bool JavnaMreza { get; set; }
        public S32VrstaNapotitve VrstaNapotitve { get; set; }
    }
}
