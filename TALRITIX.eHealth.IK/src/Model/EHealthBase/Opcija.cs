/*
 * A three-way option; Nedoloceno is 0, so an unset field reads Nedoloceno.
 */
using TALRITIX.eHealth.IK.Model.Attributes;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    public enum Opcija
    {
        [Description("Nedoločeno")]
        Nedoloceno = 0,
        Da = 1,
        Ne = 2,
    }
}
