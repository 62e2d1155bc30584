/*
 * Null is 0 and the default, with an empty description; ZeleniRecept is 1 and BeliRecept is 2.
 */
using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S02VrstaListine
    {
        [Description("")]
        Null,
        [Description("Zeleni recept")]
        ZeleniRecept,
        [Description("Beli recept")]
        BeliRecept
    }
}
