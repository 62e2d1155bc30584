/*
 * Null is 0 and the default, with an empty description; Oseba, UPB, MO and Drugo are 1 to 4.
 */
using System;
using System.ComponentModel;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S16Placnik
    {
        [Description("")]
        Null,
        [Description("Oseba")]
        Oseba,
        [Description("UPB")]
        UPB,
        [Description("MO")]
        MO,
        [Description("Drugo")]
        Drugo
    }
}
