/*
 * Checks a prescription package, throwing SplosnaIzjema at the first failed rule. The patient and
 * organisation are always required, and the organisation must match the caller's when one is
 * given. The package must hold prescribed items, each of which goes to
 * PredpisanaZdravilaValidator. zavrnitev drops the doctor rules, while razveljavitev affects only
 * the per-item checks.
 */
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Dokumenti;
using log4net;
using System.Linq;
using System.Reflection;

namespace TALRITIX.eHealth.IK.Validation
{
    internal class PaketReceptovValidator
    {
        private static readonly ILog Log = TALRITIX.eHealth.IK.Logger.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public static void Validate(PaketReceptov paketReceptov, Institucija institucija, string uporabnikIdBPI, bool razveljavitev, bool zavrnitev)
        {
            if (paketReceptov.Pacient == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o pacientu.", paketReceptov.Id);
            if (!zavrnitev && paketReceptov.Zdravnik == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o zdravniku.", paketReceptov.Id);
            // Reading Zdravnik.IdBPI relies on the previous line having already thrown for a null
            // doctor under the same !zavrnitev condition, so the order of these two lines matters.
            if (!zavrnitev && string.IsNullOrEmpty(paketReceptov.Zdravnik.IdBPI)) throw new SplosnaIzjema("Dokument je nepopoln. Manjka podatek o šifri zdravnika.", paketReceptov.Id);
            if (paketReceptov.Institucija == null) throw new SplosnaIzjema("Dokument je nepopoln. Manjkajo podatki o organizaciji.", paketReceptov.Id);
            if (institucija != null)
            {
                if (paketReceptov.Institucija.IdBPI != institucija.IdBPI) throw new SplosnaIzjema("Predpisovanje receptov druge organizacije ni dovoljeno.", paketReceptov.Id);
            }
            // With zavrnitev true the doctor may be absent, so the comparison with the logged-in
            // user is skipped as well.
            if (!zavrnitev)
            {
                if (!string.IsNullOrEmpty(uporabnikIdBPI))
                {
                    if (paketReceptov.Zdravnik.IdBPI != uporabnikIdBPI)
                    {
                        throw new SplosnaIzjema(string.Format("Predpisovanje receptov s strani drugega uporabnika ({0}) ni dovoljeno. Predpisuje lahko samo uporabnik z BPI = {1}.", paketReceptov.Zdravnik.IdBPI, uporabnikIdBPI));
                    }
                }
            }

            // The message is accompanied by the code NoPrescriptionItems, and this check runs for
            // cancellations and rejections too.
            if (paketReceptov.PredpisanaZdravila == null || paketReceptov.PredpisanaZdravila.Length == 0) throw new SplosnaIzjema("Paket ne vsebuje receptov.", "NoPrescriptionItems", paketReceptov.Id);

            //preveri posamezno predpisano zdravilo
            paketReceptov.PredpisanaZdravila.ToList().ForEach(predpisanoZdravilo =>
            {
                PredpisanaZdravilaValidator.Validate(predpisanoZdravilo, razveljavitev);
            });
        }
    }
}
