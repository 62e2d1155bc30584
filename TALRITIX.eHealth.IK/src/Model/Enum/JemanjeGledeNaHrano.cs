/*
 * Each member's number is a character code with a display description; for example, NaTesce stores
 * the code of 'T' and PoJedi uses 'Z'. No member is 0, so default(JemanjeGledeNaHrano) is an
 * unnamed value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum JemanjeGledeNaHrano
    {
        [Description("Na tešče")]
        NaTesce = 'T',
        [Description("Pred jedjo")]
        PredJedjo = 'P',
        [Description("Med jedjo")]
        MedJedjo = 'M',
        [Description("Po jedi")]
        PoJedi = 'Z',
        [Description("Pred spanjem")]
        PredSpanjem = 'S',
        [Description("Neodvisno od hrane")]
        NeodvisnoOdHrane = 'N'
    }
}
