/*
 * Converts between the library's model and the central registry's service messages.
 * MapReceptIskalniFilter turns the search filter into a PrescriptionQuery. The response mappers
 * turn returned records into result arrays and treat a null record list as empty. Both
 * prescription result types share Preslikaj for the common fields, and the second variant adds
 * consultation and system-message states. Conversation and system-message records map to their own
 * result types.
 */
using System.Linq;
using TALRITIX.eHealth.IK.conversationService;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.External;
using TALRITIX.eHealth.IK.Model.Recepti;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Preslikave med modelom knjižnice in sporočili centralnega registra.
    /// </summary>
    public static class Mappings
    {
        /// <summary>
        /// Each nullable date becomes a value plus a Specified flag. When the flag is false,
        /// XmlSerializer leaves the element out, so the default date placed in the value is not
        /// sent.
        /// </summary>
        public static PrescriptionQuery MapReceptIskalniFilter(ReceptIskalniFilter filter)
        {
            return new PrescriptionQuery
            {
                idPacienta = filter.ZZZSIdPacienta,
                emso = filter.EMSOPacienta,
                bpiOseba = filter.ZdravnikBPI,
                bpiOrganizacija = filter.InstitucijaBPI,
                datumOd = filter.DatumOd.GetValueOrDefault(),
                datumOdSpecified = filter.DatumOd.HasValue,
                datumDo = filter.DatumDo.GetValueOrDefault(),
                datumDoSpecified = filter.DatumDo.HasValue
            };
        }

        public static ReceptRezultatIskanja[] MapPrescriptionQueryResponse(PrescriptionQuery poizvedba)
        {
            return (poizvedba.record ?? new PrescriptionQueryRecordType[0]).Select(r => Preslikaj(new ReceptRezultatIskanja(), r)).ToArray();
        }

        /// <summary>
        /// Kot MapPrescriptionQueryResponse, doda pa stanje konzultacije (O odgovorjeno, N neodgovorjeno)
        /// in sistemskih sporočil (R prebrano, U neprebrano); nepodano stanje je Brez.
        /// </summary>
        public static ReceptRezultatIskanja2[] MapPrescriptionQuery2Response(PrescriptionQuery poizvedba)
        {
            // An unspecified consultation state gives Brez, O gives Odgovorjeno, and any other
            // given value gives Neodgovorjeno. System messages work the same way, with R meaning
            // read.
            return (poizvedba.record ?? new PrescriptionQueryRecordType[0]).Select(r =>
            {
                var rezultat = Preslikaj(new ReceptRezultatIskanja2(), r);
                rezultat.TipKonzultacije = !r.konzultacijaSpecified ? TipKonzultacije.Brez
                    : r.konzultacija == PrescriptionQueryRecordTypeKonzultacija.O ? TipKonzultacije.Odgovorjeno : TipKonzultacije.Neodgovorjeno;
                rezultat.TipSistemskegaSporocila = !r.sistemskoSporociloSpecified ? TipSistemskegaSporocila.Brez
                    : r.sistemskoSporocilo == PrescriptionQueryRecordTypeSistemskoSporocilo.R ? TipSistemskegaSporocila.Prebrano : TipSistemskegaSporocila.Neprebrano;
                return rezultat;
            }).ToArray();
        }

        /// <summary>
        /// Sporočila posvetovanja; stanje je odgovorjeno, ko je druga stran kasneje odgovorila.
        /// </summary>
        public static SporociloRezultatIskanja[] MapConversationQueryResponse(ConversationRecordType[] zapisi)
        {
            // Status ODGOVORJENO maps to Odgovorjeno, CAKAJOC_NA_ODGOVOR to Neodgovorjeno, and any
            // other status to Brez.
            return (zapisi ?? new ConversationRecordType[0]).Select(z => new SporociloRezultatIskanja
            {
                Sporocilo = z.sporocilo,
                PosiljateljBPI = z.bpiOseba,
                PosiljateljNaziv = z.osebaIme,
                InstitucijaPosiljateljaBPI = z.bpiOrganizacija,
                InstitucijaPosiljateljaNaziv = z.organizacijaIme,
                CasSporocila = z.datum,
                PredpisId = z.idPredpisa,
                PacientId = z.idPacienta,
                PacientNaziv = z.imePacienta,
                TipKonzultacije = z.status == ConversationSearchTypeStatus.ODGOVORJENO ? TipKonzultacije.Odgovorjeno
                    : z.status == ConversationSearchTypeStatus.CAKAJOC_NA_ODGOVOR ? TipKonzultacije.Neodgovorjeno : TipKonzultacije.Brez
            }).ToArray();
        }

        public static SistemskoSporociloRezultatIskanja[] MapSystemMessagesQueryResponse(SystemMessageRecordType[] zapisi)
        {
            // The read flag maps directly to Prebrano or Neprebrano, so these results never get
            // Brez.
            return (zapisi ?? new SystemMessageRecordType[0]).Select(z => new SistemskoSporociloRezultatIskanja
            {
                Sporocilo = z.sporocilo,
                PosiljateljBPI = z.bpiOseba,
                PosiljateljNaziv = z.osebaIme,
                InstitucijaPosiljateljaBPI = z.bpiOrganizacija,
                InstitucijaPosiljateljaNaziv = z.organizacijaIme,
                CasSporocila = z.datum,
                PredpisId = z.idPredpisa,
                PacientId = z.idPacienta,
                PacientNaziv = z.imePacienta,
                TipSistemskegaSporocila = z.prebrano ? TipSistemskegaSporocila.Prebrano : TipSistemskegaSporocila.Neprebrano
            }).ToArray();
        }

        /// <summary>
        /// Generic, so the object keeps its own type and the second result variant can be filled
        /// further after this returns.
        /// </summary>
        private static T Preslikaj<T>(T rezultat, PrescriptionQueryRecordType zapis) where T : ReceptRezultatIskanja
        {
            S07StatusRecepta status;
            rezultat.IdPaketaReceptov = zapis.idPaketa;
            rezultat.IdPredpisaZdravila = zapis.idPredpisa;
            rezultat.DatumPredpisa = zapis.datum;
            rezultat.PacientZZZSId = zapis.idPacienta;
            rezultat.PacientNaziv = zapis.pacientIme;
            rezultat.ZdravnikBPI = zapis.bpiOseba;
            rezultat.ZdravnikNaziv = zapis.osebaIme;
            rezultat.InstitucijaBPI = zapis.bpiOrganizacija;
            rezultat.InstitucijaNaziv = zapis.organizacijaIme;
            rezultat.NacionalnaSifra = zapis.sifraZdravila;
            rezultat.PoimenovanjeZdravila = zapis.nazivZdravila;
            // Parses the status text as an S07StatusRecepta member. Null or unmatched text gives
            // Null instead of throwing.
            rezultat.Status = System.Enum.TryParse(zapis.status, out status) ? status : S07StatusRecepta.Null;
            return rezultat;
        }
    }
}
