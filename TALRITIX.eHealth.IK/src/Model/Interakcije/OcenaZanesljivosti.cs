/*
 * Reliability ratings with Slaba fixed at 0 and so the default, then Dobra 1, ZeloDobra 2 and
 * Odlicna 3.
 */
using System.ComponentModel;

namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum OcenaZanesljivosti
    {
        [Description("slaba")] Slaba = 0,
        [Description("dobra")] Dobra,
        [Description("zelo dobra")] ZeloDobra,
        [Description("odlična")] Odlicna,
    }
}
