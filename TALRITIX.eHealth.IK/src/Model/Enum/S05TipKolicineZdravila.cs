/*
 * Null is 0 and the default, with an empty description; PoPakiranju, PoDnevih and PoOdmernihEnotah
 * are 1 to 3.
 */
using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S05TipKolicineZdravila
    {
        [Description("")]
        Null,
        [Description("Po pakiranju")]
        PoPakiranju,
        [Description("Po dnevih")]
        PoDnevih,
        [Description("Po odmernih enotah")]
        PoOdmernihEnotah
    }
}
