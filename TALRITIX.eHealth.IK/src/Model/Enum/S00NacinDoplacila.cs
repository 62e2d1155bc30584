/*
 * Null is 0 and the default, with an empty description. The other four members follow as 1 to 4,
 * each with display text.
 */
using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S00NacinDoplacila
    {
        [Description("")]
        Null,
        [Description("Brez doplačila")]
        BrezDoplacila,
        [Description("Zavarovana oseba")]
        ZavarovanaOseba,
        [Description("Zavarovalnica")]
        Zavarovalnica,
        [Description("Proračun")]
        Proracun
    }
}
