/*
 * Checks a dispense package before it is processed, throwing SplosnaIzjema at the first failed
 * rule. The patient, pharmacist and organisation must be present, and the organisation must match
 * the caller's when one is given. The package must list dispensed items, and the pharmacist must
 * be the logged-in user when that user's BPI is known. Every item is then handed to
 * IzdanaZdravilaValidator, with razveljavitev passed through unchanged.
 */
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using System.Linq;

namespace TALRITIX.eHealth.IK.Validation
{
    internal class IzdajaZdravilaValidator
    {
        public static void Validate(Model.Recepti.Dokumenti.IzdajaZdravila izdajaZdravila, Institucija institucija, string uporabnikIdBPI, bool razveljavitev)
        {
            if (izdajaZdravila.Pacient == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o pacientu.", izdajaZdravila.Id);
            if (izdajaZdravila.Farmacevt == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o farmacevtu.", izdajaZdravila.Id);
            if (izdajaZdravila.Institucija == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o organizaciji.", izdajaZdravila.Id);
            if (institucija != null)
            {
                if (izdajaZdravila.Institucija.IdBPI != institucija.IdBPI) throw new SplosnaIzjema("Izdaja zdravil za drugo organizacijo (" + izdajaZdravila.Institucija.IdBPI + ") ni dovoljena.", izdajaZdravila.Id);
            }

            // This failure carries the code NoDispenseItems in addition to the document Id.
            if (izdajaZdravila.IzdanaZdravila == null || izdajaZdravila.IzdanaZdravila.Length == 0) throw new SplosnaIzjema("Paket izdaj ne vsebuje podatkov o izdanih zdravilih.", "NoDispenseItems", izdajaZdravila.Id);

            // A null or empty user BPI skips the pharmacist-identity check entirely.
            if (!string.IsNullOrEmpty(uporabnikIdBPI))
            {
                if (izdajaZdravila.Farmacevt.IdBPI != uporabnikIdBPI)
                {
                    throw new SplosnaIzjema(string.Format("Izdaja zdravil s strani drugega uporabnika ({0}) ni dovoljena. Zdravila lahko izdaja samo uporabnik z BPI = {1}.", izdajaZdravila.Farmacevt.IdBPI, uporabnikIdBPI));
                }
            }

            //preveri posamezno izdano zdravilo
            izdajaZdravila.IzdanaZdravila.ToList().ForEach(izdanoZdravilo =>
            {
                // Items are checked in array order, so the first faulty item stops the rest.
                IzdanaZdravilaValidator.Validate(izdanoZdravilo, razveljavitev);
            });
        }
    }
}
