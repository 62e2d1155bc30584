/*
 * Null is 0 and the default; the other three are 1 to 3 and carry no descriptions.
 */
using System;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S04VrstaZdravnika
    {
        Null,
        Osebni,
        Pooblasceni,
        Nadomestni
    }
}
