/*
 * Interaction-analysis outcomes with fixed numbers 0 to 6; OK is 0, so an unset Status reads as
 * OK.
 */
namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public enum Status
    {
        OK = 0,
        PopolnaAnaliza = 1,
        DelnaAnalizaZInterakcijami = 2,
        DelnaAnalizaNiInterakcij = 3,
        NiInterakcij = 4,
        NapakaPriKlicuLexi = 5,
        NapakaPriPrijavi = 6,
    }
}
