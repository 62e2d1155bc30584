/*
 * Placental-transfer answers with fixed values; the default, 0, is Morda, not Neznano, which is 3.
 */
namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum StopnjaPlacentalTransfer
    {
        Morda = 0,
        Ne = 1,
        Da = 2,
        Neznano = 3,
    }
}
