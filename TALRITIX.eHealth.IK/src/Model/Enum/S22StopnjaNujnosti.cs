/*
 * Declaration order differs from the values: Nujno is 1, Hitro 2, Redno 3 and ZeloHitro 4. No
 * member is 0, so an unset field is an unnamed value.
 */
using System;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    /// <summary>
    /// S22 - šifrant Stopnje nujnosti
    /// </summary>
    public enum S22StopnjaNujnosti
    {
        [XmlValue(Value = "at0.0.45")]
        Redno=3,
        [XmlValue(Value = "at0137")]
        Nujno=1,
        [XmlValue(Value = "at0.0.44")]
        Hitro=2,
        [XmlValue(Value = "at0.0.62")]
        ZeloHitro=4
    }
}
