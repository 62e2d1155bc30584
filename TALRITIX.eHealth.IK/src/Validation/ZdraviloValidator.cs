/*
 * Applies the medicine rules shared by prescribing and dispensing, throwing SplosnaIzjema at the
 * first failure. medicationDescription is put in front of most messages, so the error shows the
 * caller's context. The medicine and a non-Null prescription type are always required. Further
 * rules depend on the type, and a type with no branch here passes once those two checks succeed.
 */
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Validation
{
    public static class ZdraviloValidator
    {
        public static void Validate(Zdravilo zdravilo, S15TipPredpisa tipPredpisa, string medicationDescription)
        {
            if (zdravilo == null) throw new SplosnaIzjema(medicationDescription + " ne vsebuje podatkov o zdravilu.");
            if (tipPredpisa == S15TipPredpisa.Null) throw new SplosnaIzjema(medicationDescription + " nima določenega tipa predpisa.");
            if (tipPredpisa == S15TipPredpisa.LastniskoIme && string.IsNullOrEmpty(zdravilo.NacionalnaSifra)) throw new SplosnaIzjema(medicationDescription + " po lastniškem imenu ne vsebuje šifre zdravila.");
            if (tipPredpisa == S15TipPredpisa.MagistralniPripravek)
            {
                if (zdravilo.MagistralniPripravek == null) throw new SplosnaIzjema(medicationDescription + " ne vsebuje podatkov o magistralnem pripravku.");
                // Either a code or a recipe text is enough; the check fails only when both are
                // empty.
                if (string.IsNullOrEmpty(zdravilo.MagistralniPripravek.Sifra) && string.IsNullOrEmpty(zdravilo.MagistralniPripravek.Receptura)) throw new SplosnaIzjema(medicationDescription + " nima izpolnjenih podatkov o magistralnem pripravku.");
            }
            if (tipPredpisa == S15TipPredpisa.INN)
            {
                // Both the form name and a non-zero form code are required, so a code of 0 counts
                // as missing.
                if (string.IsNullOrEmpty(zdravilo.FarmacevtskaOblikaNaziv) || zdravilo.FarmacevtskaOblikaKoda == 0) throw new SplosnaIzjema("Za predpis ali izdajo po nelastniškem imenu je obvezen vnos farmacevtske oblike.");
                if (zdravilo.Ucinkovine == null || zdravilo.Ucinkovine.Length == 0) throw new SplosnaIzjema(medicationDescription + " po nelastniškem imenu ne vsebuje podatkov o učinkovinah.");
                foreach (Ucinkovina ucinkovina in zdravilo.Ucinkovine)
                {
                    if (string.IsNullOrEmpty(ucinkovina.Naziv)) throw new SplosnaIzjema("Za učinkovino zdravila je potrebno podati naziv.");
                    // Example: an INN medicine whose single substance has a name but a null Jakost
                    // fails here, even though the substance list is not empty.
                    if (ucinkovina.Jakost == null) throw new SplosnaIzjema("Za učinkovino zdravila je potrebno podati jakost.");
                }
                // This runs after the substance checks, so a medicine that has both a national
                // code and a bad substance reports the substance error first.
                if (!string.IsNullOrEmpty(zdravilo.NacionalnaSifra)) throw new SplosnaIzjema("Za zdravilo, predpisano po nelastniškem imenu učinkovine, šifra zdravila ni dovoljen podatek.");
            }
            if (tipPredpisa == S15TipPredpisa.MagistralniPripravekCBZ)
            {
                if (string.IsNullOrEmpty(zdravilo.NacionalnaSifra)) throw new SplosnaIzjema(medicationDescription + " ne vsebuje šifre zdravila.");
                // A CBZ compounded product needs a national code, and a magistral record may be
                // present only if its Sifra is empty.
                if (zdravilo.MagistralniPripravek != null && !string.IsNullOrEmpty(zdravilo.MagistralniPripravek.Sifra)) throw new SplosnaIzjema(medicationDescription + " je magistralni pripravek iz CBZ, šifra magistralnega pripravka ni dovoljen podatek.");
            }
        }
    }
}
