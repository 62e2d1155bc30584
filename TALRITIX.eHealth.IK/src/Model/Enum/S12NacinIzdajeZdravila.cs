/*
 * Null is 0 and the default, with an empty description; Delno is 1 and VCeloti is 2.
 */
using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S12NacinIzdajeZdravila
    {
        [Description("")]
        Null,
        [Description("Delno")]
        Delno,
        [Description("V celoti")]
        VCeloti
    }
}
