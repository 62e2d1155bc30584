/*
 * Values are explicitly 1 to 3, so the default value 0 matches no member.
 */
using System;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S01TipDokumenta
    {
        PaketReceptov = 1,
        IzdajaZdravila = 2,
        Napotnica = 3
    }
}
