/*
 * Null is 0 and the default, and Dojencek is 1. The rest are explicitly 3 to 8, so no member has
 * value 2, and casting 2 to this type gives an unnamed value.
 */
using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    /// <summary>
    /// S10 - šifrant Rizična skupina
    /// </summary>
    public enum S10RizicnaSkupina
    {
        [Description("")]
        Null,
        [Description("Dojenček")]
        Dojencek = 1,
        [Description("Starostnik")]
        Starostnik = 3,
        [Description("Nosečnica")]
        Nosecnica = 4,
        [Description("Športnik")]
        Sportnik = 5,
        [Description("Otrok od 1. do 6. leta")]
        Otrok1_6 = 6,
        [Description("Otrok od 7. do 14. leta")]
        Otrok7_14 = 7,
        [Description("Dojenje")]
        Dojenje = 8
    }
}
