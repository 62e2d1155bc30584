/*
 * Three states for ISistemskoSporociloRezultatIskanja.TipSistemskegaSporocila; Brez is 0, the
 * value an unset field holds.
 */
namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum TipSistemskegaSporocila
    {
        Brez = 0,
        Prebrano = 1,
        Neprebrano = 2
    }
}
