/*
 * Checks one prescribed item. A cancellation needs only the item Id. Otherwise the counted
 * frequency types require a frequency, and the medicine is checked by ZdraviloValidator under the
 * item's prescription type.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.Helpers;

namespace TALRITIX.eHealth.IK.Validation
{
    public class PredpisanaZdravilaValidator
    {
        public static void Validate(PredpisanoZdravilo predpisanoZdravilo, bool razveljavitev)
        {
            if (predpisanoZdravilo == null) throw new SplosnaIzjema("Predpisano zdravilo ne vsebuje podatkov.");

            if (razveljavitev)
            {
                if (string.IsNullOrEmpty(predpisanoZdravilo.Id)) throw new SplosnaIzjema("Identifikacija predpisanega zdravila za razveljavitev ni podana.");
            }
            else
            {
                if (predpisanoZdravilo.TipFrekvence == TipFrekvence.NaDan || predpisanoZdravilo.TipFrekvence == TipFrekvence.NaTeden || predpisanoZdravilo.TipFrekvence == TipFrekvence.NaMesec || predpisanoZdravilo.TipFrekvence == TipFrekvence.NaUre)
                {
                    // Example: TipFrekvence NaDan with Frekvenca 0 throws and names the type
                    // through GetDescription; any other frequency type skips this test even when
                    // Frekvenca is zero.
                    if (predpisanoZdravilo.Frekvenca <= 0) throw new SplosnaIzjema("Za tip frekvence '" + predpisanoZdravilo.TipFrekvence.GetDescription() + "' je potrebno navesti frekvenco jemanja.");
                }

                //preveri zdravilo
                ZdraviloValidator.Validate(predpisanoZdravilo.Zdravilo, predpisanoZdravilo.TipPredpisa, "Predpisano zdravilo");
            }
        }
    }
}
