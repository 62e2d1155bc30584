/*
 * Three states for ISporociloRezultatIskanja.TipKonzultacije; Brez is 0, the value an unset field
 * holds.
 */
namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum TipKonzultacije
    {
        Brez = 0,
        Odgovorjeno = 1,
        Neodgovorjeno = 2
    }
}
