/*
 * Referral operations: Oddaja is 0 and the default, and implicit numbering makes Popravek 1 and
 * Razveljavitev 2.
 */
namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    public enum OperacijeNapotnica
    {
        Oddaja = 0,
        Popravek,
        Razveljavitev,
    }
}
