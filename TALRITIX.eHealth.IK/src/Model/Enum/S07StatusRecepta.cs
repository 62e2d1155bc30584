/*
 * Status values run from 0 to 11 in declaration order, with Null (0) first and an empty
 * description. An unset field therefore reads Null, and inserting a member shifts every later
 * number.
 */
using System;
using System.ComponentModel;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    /// <summary>
    /// S07 - šifrant Status recepta
    /// </summary>
    public enum S07StatusRecepta
    {
        [Description("")]
        Null,
        [Description("Predpisan")]
        Predpisan,
        [Description("Porabljen")]
        Porabljen,
        [Description("Razveljavljen")]
        Razveljavljen,
        [Description("Delno porabljen")]
        DelnoPorabljen,
        /// <summary>
        /// This is a single status of its own with value 5. The enum is not a flags set, so the
        /// value is not DelnoPorabljen combined with Razveljavljen.
        /// </summary>
        [Description("Delno porabljen/razveljavljen")]
        DelnoPorabljenRazveljavljen,
        [Description("V pripravi")]
        VPripravi,
        [Description("V izdajanju")]
        VIzdajanju,
        [Description("Zavrnjen")]
        Zavrnjen,
        [Description("Delno porabljen/zavrnjen")]
        DelnoPorabljenZavrnjen,
        [Description("Umaknjen")]
        Umaknjen,
        [Description("Pretečena veljavnost")]
        PretecenaVeljavnost
    }
}
