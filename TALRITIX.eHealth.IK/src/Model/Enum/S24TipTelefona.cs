/*
 * Telefon is 0 and the default, with code at0013; MobilniTelefon carries at0015.
 */
using System;

using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S24TipTelefona
    {
        //fiksni telefon
        [XmlValue(Value = "at0013")]
        Telefon,
        [XmlValue(Value = "at0015")]
        MobilniTelefon
    }
}
