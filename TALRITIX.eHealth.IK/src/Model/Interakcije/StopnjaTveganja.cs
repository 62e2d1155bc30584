/*
 * Risk letters A to X fixed at 0 to 4, so A is the default.
 */
namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum StopnjaTveganja
    {
        A = 0,
        B = 1,
        C = 2,
        D = 3,
        X = 4,
    }
}
