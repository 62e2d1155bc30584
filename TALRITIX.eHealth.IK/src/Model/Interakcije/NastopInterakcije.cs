/*
 * Interaction onset; Null, ordinal 0 and the default, has no Description, unlike Hitro and
 * ZZamikom.
 */
using System.ComponentModel;

namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum NastopInterakcije
    {
        Null,
        [Description("hitro")]Hitro,
        [Description("z zamikom")]ZZamikom
    }
}
