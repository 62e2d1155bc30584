/*
 * Two application kinds; ERecepti is 0 and therefore the default.
 */
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model
{
    public enum Application
    {
        ERecepti,
        ENarocanje
    }
}
