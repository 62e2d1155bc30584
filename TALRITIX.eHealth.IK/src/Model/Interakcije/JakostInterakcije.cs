/*
 * Interaction strength levels in declared order, from 0 (Zanemarljiva) to 3 (Velika), each with a
 * lowercase Slovene Description.
 */
using System.ComponentModel;

namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum JakostInterakcije
    {
        [Description("zanemarljiva")] Zanemarljiva,
        [Description("majhna")] Majhna,
        [Description("zmerna")] Zmerna,
        [Description("velika")] Velika,
    }
}
