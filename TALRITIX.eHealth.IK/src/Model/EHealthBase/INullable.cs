/*
 * Two interfaces, each exposing a single Vrednost property: one a DateTime and the other a bool.
 */
using System;
using System.Xml.Serialization;
using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    public interface INullableDateTime
    {
        DateTime Vrednost { get; set; }
    }

    public interface INullableBoolean
    {
        bool Vrednost { get; set; }
    }
}
