/*
 * Checks who sends or searches messages, throwing SplosnaIzjema when a rule fails.
 * Validate(sender, uporabnikIdBPI) needs a sender BPI only when no logged-in user BPI is known.
 * ValidateAll always needs one, and it also requires that BPI to equal the logged-in user's BPI
 * when that is known. The four-string Validate rejects a message search that has no criteria.
 */
using log4net;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.VarnostnaShema;

namespace TALRITIX.eHealth.IK.Validation
{
    public class MessagingValidator
    {
        internal static void Validate(ZdravstveniDelavec sender, string uporabnikIdBPI)
        {
            // When a logged-in BPI exists, this overload accepts any sender, including null,
            // because nothing else is checked.
            if (string.IsNullOrEmpty(uporabnikIdBPI))
            {
                if (sender == null || string.IsNullOrEmpty(sender.IdBPI))
                {
                    throw new SplosnaIzjema("Identifikacija zdravstvenega delavca, ki oddaja sporočilo, ni podana (preverite ali ima prijavljeni uporabnik vpisan BPI na VS).");
                }
            }
        }

        internal static void ValidateAll(ZdravstveniDelavec sender, string uporabnikIdBPI)
        {
            if (sender == null || string.IsNullOrEmpty(sender.IdBPI))
            {
                throw new SplosnaIzjema("Identifikacija zdravstvenega delavca, ki oddaja sporočilo, ni podana.");
            }
            if (string.IsNullOrEmpty(uporabnikIdBPI))
            {
                if (sender == null || string.IsNullOrEmpty(sender.IdBPI))
                {
                    throw new SplosnaIzjema("Identifikacija zdravstvenega delavca, ki oddaja sporočilo, ni podana (preverite ali ima prijavljeni uporabnik vpisan BPI na VS).");
                }
            }

            // Example: sender BPI 123 with logged-in BPI 456 throws; a null or empty logged-in BPI
            // skips the comparison.
            if (!string.IsNullOrEmpty(uporabnikIdBPI))
            {
                if (sender.IdBPI != uporabnikIdBPI)
                {
                    throw new SplosnaIzjema($"Samo trenutno prijavljeni uporabnik ({uporabnikIdBPI}) lahko vnaša sporočila.");
                }
            }
        }

        internal static void Validate(string idPredpisa, string idPacienta, string poizvedovalecBPI, string poizvedovalecInstitucijaBPI)
        {
            // It throws only when all four are null or empty; any single non-empty value is
            // enough.
            if (string.IsNullOrEmpty(idPredpisa) && string.IsNullOrEmpty(idPacienta) && string.IsNullOrEmpty(poizvedovalecBPI) && string.IsNullOrEmpty(poizvedovalecInstitucijaBPI))
            {
                throw new SplosnaIzjema("Za iskanje sporočil je potrebno podati vsaj enega od parametrov, ki so na voljo.");
            }
        }
    }
}
