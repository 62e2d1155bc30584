/*
 * Monograph levels with fixed values 0 to 2; BrezMonografije, 0, is the default.
 */
namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum StopnjaMonografije
    {
        BrezMonografije = 0,
        OsnovnaMonografija = 1,
        PolnaMonografija = 2,
    }
}
