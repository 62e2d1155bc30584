/*
 * Lists eight permission names with no explicit values, so they number 0 through 7 and reordering
 * changes their integers.
 */
namespace TALRITIX.eHealth.IK.VarnostnaShema
{
    public enum VSPraviceEnum
    {
        ODDAJA_RECEPTA,
        ISKANJE_RECEPTA,
        PREVERJANJE_INTERAKCIJ,
        IZDAJANJE_ZDRAVILA,
        RAZVELJAVITEV_RECEPTA,
        RAZVELJAVITEV_IZDAJE,
        SESTRA_ADMINISTRATOR_ZDRAVSTVENE_USTANOVE,
        ZAVRNITEV_RECEPTA
    }
}
