/*
 * Null is 0 and the default, with an empty description; Posebni is 1 and Privatni is 2.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S09VrstaRecepta
    {
        [Description("")]
        Null,
        [Description("Posebni")]
        Posebni,
        [Description("Privatni")]
        Privatni
    }
}
