/*
 * Checks a referral before it is created or cancelled, throwing SplosnaIzjema at the first failed
 * rule. For a cancellation only the referral Id is needed. Otherwise the patient is required,
 * along with a referrer that has a doctor BPI and an organisation. An activity code, patient
 * contact details and a reason code are also required. The caller must be allowed to act for the
 * referrer's organisation and doctor; sestraAdministrator and the paper-plus-electronic medium
 * each relax those two permission checks.
 */
using log4net;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.VarnostnaShema;
using System.Reflection;

namespace TALRITIX.eHealth.IK.Validation
{
    internal class NapotnicaValidator
    {
        private static readonly ILog Log = Logger.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public static void Validate(Model.Napotnice.Dokumenti.Napotnica napotnica, Institucija institucija, string uporabnikIdBPI, bool razveljavitev, bool sestraAdministrator, IVarnostnaShema varnostnaShema)
        {
            // A null referral fails before the branch, so a cancellation also needs an object.
            if (napotnica == null) throw new SplosnaIzjema("Napotnica ni podana.");
            if (!razveljavitev)
            {
                if (napotnica.Pacient == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o pacientu.", napotnica.Id);
                if (napotnica.Napotovalec == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o napotovalcu.", napotnica.Id);
                if (string.IsNullOrEmpty(napotnica.Napotovalec.Zdravnik.IdBPI)) throw new SplosnaIzjema("Dokument je nepopoln. Manjka podatek o šifri zdravnika.", napotnica.Id);
                if (napotnica.Napotovalec.Institucija == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o organizaciji.", napotnica.Id);
                // The institucija argument only switches this check on and its own value is never
                // compared; varnostnaShema decides for the referrer's organisation BPI.
                // varnostnaShema is read only in this branch, that is, when institucija is
                // non-null, sestraAdministrator is false and the medium is not
                // PapirnaInElektronskaNapotnica.
                if (institucija != null)
                {
                    if (!sestraAdministrator && napotnica.Medij != S27Medij.PapirnaInElektronskaNapotnica)
                    {
                        if (!varnostnaShema.HasInstitutionAuthorization(napotnica.Napotovalec.Institucija.IdBPI))
                        {
                            throw new SplosnaIzjema("Ustvarjanje napotnic iz druge organizacije ni dovoljeno.", napotnica.Id);
                        }
                    }
                }

                // A missing address passes; only an address that is present with region Null is
                // rejected.
                if (napotnica.Napotovalec.Institucija.Naslov != null && napotnica.Napotovalec.Institucija.Naslov.Regija == S34Regija.Null) throw new SplosnaIzjema("Dokument je nepopoln. Manjka podatek o regiji organizacije napotovalca.", napotnica.Id);
                if (!sestraAdministrator)
                {
                    // It throws only when all three hold: the medium is not
                    // PapirnaInElektronskaNapotnica, a logged-in BPI is known, and that BPI
                    // differs from the referring doctor's.
                    if (napotnica.Medij != S27Medij.PapirnaInElektronskaNapotnica && !string.IsNullOrEmpty(uporabnikIdBPI) && napotnica.Napotovalec.Zdravnik.IdBPI != uporabnikIdBPI)
                    {
                        throw new SplosnaIzjema(string.Format("Ustvarjanje napotnic s strani drugega uporabnika ({0}) ni dovoljeno. Napotnice lahko ustvarja samo uporabnik z BPI = {1}.", napotnica.Napotovalec.Zdravnik.IdBPI, uporabnikIdBPI));
                    }
                }

                if (string.IsNullOrEmpty(napotnica.Napotovalec.Institucija.SifraDejavnosti1)) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o šifri dejavnosti organizacije napotovalca.", napotnica.Id);

                // A performer is optional, but one that is given must name its organisation.
                if (napotnica.Izvajalec != null)
                {
                    if (napotnica.Izvajalec.Institucija == null) throw new SplosnaIzjema("Dokument je nepopoln. Za podanega izvajalca manjkajo podatki o organizaciji.", napotnica.Id);
                }

                if (napotnica.Kontakt == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo kontaktni podatki pacienta.", napotnica.Id);

                if (string.IsNullOrEmpty(napotnica.SifraRazlogaNapotitve)) throw new SplosnaIzjema("Dokument je nepopoln. Manjka ICD 10 šifra razloga napotitve.", napotnica.Id);
            }
            else
            {
                if (string.IsNullOrEmpty(napotnica.Id)) throw new SplosnaIzjema("Za razveljavitev napotnice je potrebno podati njeno enolično identifikacijo.");
            }
        }
    }


}
