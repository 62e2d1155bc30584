/*
 * Checks one dispensed item, throwing SplosnaIzjema on the first failed rule. For a cancellation
 * only the item Id is required. Otherwise the dispensed medicine must be present, and a dispense
 * without an electronic prescription must also describe the prescribed medicine and its
 * prescription type. Both medicines then go through ZdraviloValidator under their own prescription
 * types.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Validation
{
    public class IzdanaZdravilaValidator
    {
        public static void Validate(IzdanoZdravilo izdanoZdravilo, bool razveljavitev)
        {
            if (izdanoZdravilo == null) throw new SplosnaIzjema("Izdano zdravilo ne vsebuje podatkov.");

            if (razveljavitev)
            {
                if (string.IsNullOrEmpty(izdanoZdravilo.Id)) throw new SplosnaIzjema("Identifikacija izdanega zdravila za stornacijo ni podana.");
            }
            else
            {
                if (izdanoZdravilo.Zdravilo == null) throw new SplosnaIzjema("Izdano zdravilo ne vsebuje podatkov o zdravilu.");

                //izdaja brez elektronskega predpisa
                if (izdanoZdravilo.IzdajaBrezElektronskegaPredpisa)
                {
                    // Both the prescription details and the medicine inside them must be present
                    // before the next line reads TipPredpisa from them.
                    if (izdanoZdravilo.OstaliPodatkiPredpisa == null || izdanoZdravilo.OstaliPodatkiPredpisa.Zdravilo == null) throw new SplosnaIzjema("V izdaji brez elektronskega predpisa manjkajo podatki o predpisanem zdravilu.");
                    if (izdanoZdravilo.OstaliPodatkiPredpisa.TipPredpisa == S15TipPredpisa.Null) throw new SplosnaIzjema("V izdaji brez elektronskega predpisa ni naveden tip predpisanega zdravila.");

                    ZdraviloValidator.Validate(izdanoZdravilo.OstaliPodatkiPredpisa.Zdravilo, izdanoZdravilo.OstaliPodatkiPredpisa.TipPredpisa, "Izdano zdravilo brez el. predpisa");
                }

                if (izdanoZdravilo.TipPredpisa == S15TipPredpisa.INN)
                {
                    // An item dispensed by non-proprietary name passes only when
                    // GetPripravaZdravila returns true; ZdraviloValidator then applies its own INN
                    // rules.
                    if (!izdanoZdravilo.GetPripravaZdravila()) throw new SplosnaIzjema("Izdaja po nelastniškem imenu ni mogoča.");
                }

                //preveri zdravilo
                ZdraviloValidator.Validate(izdanoZdravilo.Zdravilo, izdanoZdravilo.TipPredpisa, "Izdano zdravilo");
            }
        }
    }
}
