/*
 * Wraps a generated SOAP-style proxy that analyses medication lists for drug interactions,
 * contraindications and WADA data, and turns each result into a domain model or a PDF report. Each
 * analysis method reads a client id from the global IKConfig, builds a JSON request from Zdravilo
 * arrays, calls the proxy, and parses the Rezultat. The parsers drop findings unrelated to any
 * given new medication, and the caller then turns service-level status codes into exceptions. The
 * PDF methods run the same analysis and then hand the model to iTextSharp-based helper classes.
 * The proxy URL follows configuration changes through an event subscription that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Reflection;
using log4net;
using TALRITIX.eHealth.IK.Model.External;
using TALRITIX.eHealth.IK.Model.Interakcije;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using Monografija = TALRITIX.eHealth.IK.Model.Interakcije.Monografija;
using SplosnaIzjema = TALRITIX.eHealth.IK.Model.Izjeme.SplosnaIzjema;
using System.Diagnostics;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;

namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Owns one proxy instance and one stopwatch per adapter, so timing output from concurrent
    /// calls on the same instance can overlap. Callers should dispose it so the static
    /// configuration event no longer references it.
    /// </summary>
    internal class InteractionServiceAdapter : IDisposable
    {
        #region FIELDS

        /// <summary>
        /// One log4net logger for the declaring type, shared by all instances. It is only written
        /// to when timing diagnostics are enabled.
        /// </summary>
        private static readonly ILog Log = Logger.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Readonly reference to the proxy. Its Url property is still changed later by
        /// OnConfigurationChanged.
        /// </summary>
        private readonly InteractionService.LexiInterakcije ws;
        /// <summary>
        /// Reset and restarted around each timed service call. Its elapsed value is only meaningful
        /// right after the Stop in the same method.
        /// </summary>
        private readonly Stopwatch stopwatch;

        #endregion

        #region METHODS

        /// <summary>
        /// The URL is taken from configuration once here. Later URL changes arrive only through the
        /// subscribed event, while client ids are re-read from IKConfig on every call.
        /// </summary>
        public InteractionServiceAdapter()
        {
            ws = new InteractionService.LexiInterakcije
            {
                Url = IKConfig.Konfiguracija.KonfiguracijaInterakcije.Url
            };
            // A static event keeps a reference to this instance for as long as the handler stays
            // attached. Dispose detaches it.
            IKConfig.OnConfigurationChanged += OnConfigurationChanged;
            this.stopwatch = new Stopwatch();
        }

        /// <summary>
        /// Passing null for new medications makes the parser keep every returned interaction rather
        /// than filtering them.
        /// </summary>
        public AnalizaInterakcij AnalizaInterakcijZdravilInUcinkovin(StopnjaMonografije monographLevel, Zdravilo[] medications)
        {
            return AnalizaInterakcijZdravilInUcinkovin(monographLevel, medications, null);
        }

        /// <summary>
        /// The checks after parsing run in a fixed order: no result, call error, login error, no
        /// interactions (a warning exception), then missing list. An empty Interakcije array, for
        /// example when every pair was filtered out by newMedications, is returned normally and
        /// does not throw.
        /// </summary>
        public AnalizaInterakcij AnalizaInterakcijZdravilInUcinkovin(StopnjaMonografije monographLevel, Zdravilo[] medications, Zdravilo[] newMedications)
        {
            var ws = this.ws;
            if (string.IsNullOrEmpty(IKConfig.Konfiguracija.KonfiguracijaInterakcije.InterakcijeClientId))
                throw new Exception("Identifikacija odjemalca ni bila podana. Potrebno je izvesti konfiguracijo komponente.");
            // The request is the Podatki object built from national codes, pharmaceutical forms
            // and substances, serialized before timing starts, so serialization time is not part
            // of the logged duration.
            string medicationJson = SerializationHelper.Serialize(GetZdravilaUcinkovineFromZdravilo(medications));

            // Timing runs only when the flag is both marked specified and true. A true value that
            // is not marked specified leaves diagnostics off.
            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                this.stopwatch.Reset();
                this.stopwatch.Start();
            }

            InteractionService.Rezultat rezultat;
            rezultat = ws.AnalizaInterakcijZdravilInUcinkovin(IKConfig.Konfiguracija.KonfiguracijaInterakcije.InterakcijeClientId, (int)monographLevel, medicationJson);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                this.stopwatch.Stop();
                // TotalMilliseconds formatted with F1 gives one decimal, for example 123.4 ms.
                Log.Info("DIAGNOSTIKA - trajanje pridobivanja podatkov interakcij zdravil in učinkovin: " + this.stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
            }

            // newMedications is passed through so the parser keeps only pairs that involve at
            // least one new medication.
            AnalizaInterakcij interactions = ParseInteractions(rezultat, newMedications);

            // Null here means the service itself returned no Rezultat. A Rezultat without Analiza
            // still yields an object whose Interakcije is null, and that case is caught by the
            // last check.
            if (interactions == null)
                throw new SplosnaIzjema("Ni podatkov o interakcijah.");

            if (interactions.Status == Status.NapakaPriKlicuLexi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(interactions.Napaka) ? "Napaka pri klicu Lexi strežnika." : interactions.Napaka);

            if (interactions.Status == Status.NapakaPriPrijavi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(interactions.Napaka) ? "Napaka pri prijavi na Lexi strežnik." : interactions.Napaka);

            // The thrown exception carries Opozorilo = true and the code NiInterakcij, so callers
            // can treat "nothing found" as a warning rather than a failure. A partial analysis
            // with no findings is treated the same way.
            if (interactions.Status == Status.NiInterakcij || interactions.Status == Status.DelnaAnalizaNiInterakcij)
                throw new InterakcijskaIzjema("Ni interakcij.", "NiInterakcij") { Opozorilo = true };

            // Falls back to the service message in Napaka when one exists, otherwise to a generic
            // message.
            if (interactions.Interakcije == null)
                throw new SplosnaIzjema(interactions.Napaka ?? "Ni podatkov o interakcijah.");

            return interactions;
        }

        /// <summary>
        /// Null new medications keeps every contraindication the service returns.
        /// </summary>
        public Kontraindikacije AnalizaKontraindikacijZdravil(Zdravilo[] medications, KontraindikacijeFilter filter)
        {
            return AnalizaKontraindikacijZdravil(medications, null, filter);
        }

        /// <summary>
        /// filter must not be null, because its fields are dereferenced unconditionally. The status
        /// checks mirror the interaction path, but the last check tests KontraindikacijeZdravilo.
        /// </summary>
        public Kontraindikacije AnalizaKontraindikacijZdravil(Zdravilo[] medications, Zdravilo[] newMedications, KontraindikacijeFilter filter)
        {
            var ws = this.ws;
            if (string.IsNullOrEmpty(IKConfig.Konfiguracija.KonfiguracijaInterakcije.KontraindikacijeClientId))
                throw new Exception("Identifikacija odjemalca ni bila podana. Potrebno je izvesti konfiguracijo komponente.");

            // Unlike the interaction path, the stopwatch starts before the request JSON and
            // parameters are built, so that work is included in the logged time.
            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                this.stopwatch.Reset();
                this.stopwatch.Start();
            }

            string clientId = IKConfig.Konfiguracija.KonfiguracijaInterakcije.KontraindikacijeClientId;
            // This operation receives the hand-built code and name JSON, not the serialized
            // Podatki used for interactions. Null or empty medications send null.
            string medicationJson = GetMedicationJson(medications);
            // Each optional date is forwarded only when its Specified flag is set, and becomes
            // null otherwise.
            DateTime? dateOfBirth = filter.DatumRojstvaSpecified ? filter.DatumRojstva : (DateTime?)null;
            int ageLevel = (int)filter.StarostStopnja;
            DateTime? expectedDateOfBirth = filter.PricakovanDatumRojstvaSpecified ? filter.PricakovanDatumRojstva : (DateTime?)null;
            int gender = (int)filter.Spol;
            int genderLevel = (int)filter.SpolStopnja;
            // The service takes integers, so each boolean flag is sent as 1 or 0 and each enum as
            // its underlying number.
            int pregnancy = filter.Nosecnost ? 1 : 0;
            int pregnancyLevel = (int)filter.NosecnostStopnja;
            int nursing = filter.Dojenje ? 1 : 0;
            int nursingLevel = (int)filter.DojenjeStopnja;
            int medicationInfo = filter.InfoZdravila ? 1 : 0;

            InteractionService.Rezultat rezultat = ws.Kontraindikacije(clientId, medicationJson, dateOfBirth, 
                ageLevel, expectedDateOfBirth, gender, genderLevel,
                pregnancy, pregnancyLevel, nursing, nursingLevel, medicationInfo);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                this.stopwatch.Stop();
                Log.Info("DIAGNOSTIKA - trajanje pridobivanja podatkov kontraindikacij zdravil: " + this.stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
            }

            // Filtering compares only national codes with each contraindication's Zdravilo code.
            // Form-based matching is not used here.
            Kontraindikacije contraindications = ParseContraindications(rezultat, newMedications);

            if (contraindications == null)
                throw new SplosnaIzjema("Ni podatkov o kontraindikacijah.");

            if (contraindications.Status == Status.NapakaPriKlicuLexi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(contraindications.Napaka) ? "Napaka pri klicu Lexi strežnika." : contraindications.Napaka);

            if (contraindications.Status == Status.NapakaPriPrijavi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(contraindications.Napaka) ? "Napaka pri prijavi na Lexi strežnik." : contraindications.Napaka);

            if (contraindications.Status == Status.NiInterakcij || contraindications.Status == Status.DelnaAnalizaNiInterakcij)
                throw new InterakcijskaIzjema("Ni kontraindikacij.", "NiInterakcij") { Opozorilo = true };

            // Reached only when the status checks pass but the service sent no contraindication
            // list.
            if (contraindications.KontraindikacijeZdravilo == null)
                throw new SplosnaIzjema(contraindications.Napaka ?? "Ni podatkov o kontraindikacijah.");

            return contraindications;
        }

        /// <summary>
        /// Returns null rather than an empty document for null or empty input. The list copy keeps
        /// the input order.
        /// </summary>
        private string GetMedicationJson(Zdravilo[] medications)
        {
            if (medications == null || medications.Length == 0)
                return null;
            var meds = new List<Zdravilo>();
            foreach (var item in medications)
            {
                meds.Add(item);
            }
            // Two medications with codes A and B and names X and Y give
            // {"cbzSifra":"A","cbzNaziv":"X"},{"cbzSifra":"B","cbzNaziv":"Y"}. A null full name
            // falls back to the short name.
            var medslist = string.Join(",", meds.Select(m => "{\"cbzSifra\":\"" + m.NacionalnaSifra + "\",\"cbzNaziv\":\"" + (m.PoimenovanjeZdravila ?? m.KratkoPoimenovanjeZdravila) + "\"}").ToArray());
            // Wraps the objects in a top-level Zdravila array, for example {"Zdravila":[...]}.
            return "{\"Zdravila\":[" + medslist + "]}";
        }

        /// <summary>
        /// With null input, Pripravek is left unset rather than set to an empty array. Each
        /// medication becomes one PodatkiPripravek in input order.
        /// </summary>
        private Podatki GetZdravilaUcinkovineFromZdravilo(Zdravilo[] medications)
        {
            var podatki = new Podatki();
            var pripravki = new List<PodatkiPripravek>();
            if (medications != null)
            {
                foreach (var item in medications)
                {
                    // Each Specified flag is set only when the matching string is non-empty, so a
                    // form code without a form name is sent as unspecified even though its value
                    // is filled in.
                    var pripravek = new PodatkiPripravek()
                    {
                        FarmacevtskaOblika = item.FarmacevtskaOblikaNaziv,
                        FarmacevtskaOblikaID = (byte)item.FarmacevtskaOblikaKoda,
                        FarmacevtskaOblikaIDSpecified = !string.IsNullOrEmpty(item.FarmacevtskaOblikaNaziv),
                        Zdravilo = item.NacionalnaSifra,
                        ZdraviloSpecified = !string.IsNullOrEmpty(item.NacionalnaSifra),
                        Ucinkovine = GetUcinkovineFromZdravilo(item.Ucinkovine)
                    };
                    pripravki.Add(pripravek);
                }
                podatki.Pripravek = pripravki.ToArray();
            }
            return podatki;
        }

        /// <summary>
        /// Substance codes must parse as integers. A non-numeric code throws FormatException, and a
        /// code above 65535 throws OverflowException. A negative code is parsed as Int16 and
        /// reinterpreted as ushort, so it wraps, for example -1 becomes 65535. A null input returns
        /// null, not an empty array.
        /// </summary>
        private PodatkiPripravekUcinkovina[] GetUcinkovineFromZdravilo(Ucinkovina[] ucinkovine)
        {
            var ucinki = new List<PodatkiPripravekUcinkovina>();
            if (ucinkovine != null)
            {
                foreach (var item in ucinkovine)
                {
                    var ucinkovina = new PodatkiPripravekUcinkovina()
                    {
                        UcinkovinaID = Convert.ToInt32(item.Sifra) < 0 ? (ushort)Convert.ToInt16(item.Sifra) : Convert.ToUInt16(item.Sifra),
                        UcinkovinaNaziv = item.Naziv
                    };
                    ucinki.Add(ucinkovina);
                }
                return ucinki.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Fetches the HTML text of one monograph document by id using the interaction client id.
        /// It returns null when the service returns no document object.
        /// </summary>
        public string PridobiDokumentZaId(string documentId)
        {
            var ws = this.ws;
            if (string.IsNullOrEmpty(IKConfig.Konfiguracija.KonfiguracijaInterakcije.InterakcijeClientId))
                throw new Exception("Identifikacija odjemalca ni bila podana. Potrebno je izvesti konfiguracijo komponente.");
            var document = ws.PridobiDokumentZaId(IKConfig.Konfiguracija.KonfiguracijaInterakcije.InterakcijeClientId, documentId);
            if (document == null)
                return null;
            return document.Dokument;
        }

        /// <summary>
        /// Uses the full monograph level and keeps all interactions. The out value is the highest
        /// risk level the summary helper finds.
        /// </summary>
        public byte[] InterpretacijaInterakcij(Zdravilo[] zdravila, out StopnjaTveganja maxStopnjaTveganja)
        {
            return InterpretacijaInterakcij(zdravila, null, out maxStopnjaTveganja);
        }

        public byte[] InterpretacijaInterakcij(Zdravilo[] zdravila, Zdravilo[] novaZdravila, out StopnjaTveganja maxStopnjaTveganja)
        {
            // Any analysis exception, including the "no interactions" warning, propagates before
            // any PDF is created.
            AnalizaInterakcij analizaInterakcij = AnalizaInterakcijZdravilInUcinkovin(StopnjaMonografije.PolnaMonografija, zdravila, novaZdravila);
            var stream = InterpretacijaInterakcij(analizaInterakcij, out maxStopnjaTveganja);
            // ToArray copies the buffer and still works after the document has closed the stream.
            return stream.ToArray();
        }

        /// <summary>
        /// Null new medications keeps every contraindication in the report.
        /// </summary>
        public byte[] InterpretacijaKontraindikacijZdravil(Zdravilo[] zdravila, KontraindikacijeFilter filter)
        {
            return InterpretacijaKontraindikacijZdravil(zdravila, null, filter);
        }

        public byte[] InterpretacijaKontraindikacijZdravil(Zdravilo[] zdravila, Zdravilo[] novaZdravila, KontraindikacijeFilter filter)
        {
            // The filter is used twice: once for the service request and once for the report
            // content.
            Kontraindikacije contraindicationAnalysis = AnalizaKontraindikacijZdravil(zdravila, novaZdravila, filter);
            var stream = InterpretacijaKontraindikacij(contraindicationAnalysis, filter);
            return stream.ToArray();
        }

        /// <summary>
        /// The medication strings are passed straight to the service. Unlike the other analyses,
        /// there is no JSON building and no timing.
        /// </summary>
        public AnalizaWADA AnalizaWADA(string[] medications)
        {
            var ws = this.ws;

            if (string.IsNullOrEmpty(IKConfig.Konfiguracija.KonfiguracijaInterakcije.WADAClientId))
                throw new Exception("Identifikacija odjemalca ni bila podana. Potrebno je izvesti konfiguracijo komponente.");

            // Parsing happens inside the call expression, so a null Rezultat becomes a null model
            // and is rejected by the next check.
            AnalizaWADA WADA = ParseWADA(ws.Wada(IKConfig.Konfiguracija.KonfiguracijaInterakcije.WADAClientId, medications));

            if (WADA == null)
                throw new SplosnaIzjema("Ni WADA podatkov.");

            if (WADA.Status == Status.NapakaPriKlicuLexi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(WADA.Napaka) ? "Napaka pri klicu Lexi strežnika." : WADA.Napaka);

            if (WADA.Status == Status.NapakaPriPrijavi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(WADA.Napaka) ? "Napaka pri prijavi na Lexi strežnik." : WADA.Napaka);

            // Requires at least one recognised medication. If every item came back only as an
            // unknown code, this throws even though NeznanaZdravila is filled.
            if (WADA.Zdravila == null || WADA.Zdravila.Length < 1)
                throw new SplosnaIzjema(WADA.Napaka ?? "Ni WADA podatkov.");

            return WADA;
        }
        /// <summary>
        /// Errors from AnalizaWADA propagate, so a PDF is produced only for a non-empty recognised
        /// list.
        /// </summary>
        public byte[] InterpretacijaWADA(string[] zdravila)
        {
            AnalizaWADA WADAanalysis = AnalizaWADA(zdravila);
            var stream = InterpretacijaWADA(WADAanalysis);
            return stream.ToArray();
        }

        // **** Interakcije - FILTERED ****

        public AnalizaInterakcij AnalizaInterakcijZdravilInUcinkovinFiltered(int tipInterakcije, StopnjaMonografije stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] medications)
        {
            // The integer filters are passed through unchanged, and null new medications keeps all
            // returned pairs.
            return AnalizaInterakcijZdravilInUcinkovinFiltered(tipInterakcije, stopnjaMonografije, resnost, ravenDokumentacije, obravnava, nastop, medications, null);
        }

        /// <summary>
        /// Matches the unfiltered method step by step, except that the service operation also
        /// receives interaction type, severity, documentation level, management and onset filters.
        /// </summary>
        public AnalizaInterakcij AnalizaInterakcijZdravilInUcinkovinFiltered(int tipInterakcije, StopnjaMonografije stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] medications, Zdravilo[] newMedications)
        {
            var ws = this.ws;
            if (string.IsNullOrEmpty(IKConfig.Konfiguracija.KonfiguracijaInterakcije.InterakcijeClientId))
                throw new Exception("Identifikacija odjemalca ni bila podana. Potrebno je izvesti konfiguracijo komponente.");
            string medicationJson = SerializationHelper.Serialize(GetZdravilaUcinkovineFromZdravilo(medications));

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                this.stopwatch.Reset();
                this.stopwatch.Start();
            }

            InteractionService.Rezultat rezultat;
            // The monograph level enum is sent as its integer value, the same as in the unfiltered
            // call.
            rezultat = ws.AnalizaInterakcijZdravilInUcinkovin2(IKConfig.Konfiguracija.KonfiguracijaInterakcije.InterakcijeClientId, tipInterakcije, (int)stopnjaMonografije, resnost,
                ravenDokumentacije, obravnava, nastop, medicationJson);

            if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
            {
                this.stopwatch.Stop();
                Log.Info("DIAGNOSTIKA - trajanje pridobivanja podatkov interakcij zdravil in učinkovin: " + this.stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
            }

            AnalizaInterakcij interactions = ParseInteractions(rezultat, newMedications);

            if (interactions == null)
                throw new SplosnaIzjema("Ni podatkov o interakcijah.");

            if (interactions.Status == Status.NapakaPriKlicuLexi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(interactions.Napaka) ? "Napaka pri klicu Lexi strežnika." : interactions.Napaka);

            if (interactions.Status == Status.NapakaPriPrijavi)
                throw new SplosnaIzjema(string.IsNullOrEmpty(interactions.Napaka) ? "Napaka pri prijavi na Lexi strežnik." : interactions.Napaka);

            if (interactions.Status == Status.NiInterakcij || interactions.Status == Status.DelnaAnalizaNiInterakcij)
                throw new InterakcijskaIzjema("Ni interakcij.", "NiInterakcij") { Opozorilo = true };

            if (interactions.Interakcije == null)
                throw new SplosnaIzjema(interactions.Napaka ?? "Ni podatkov o interakcijah.");

            return interactions;
        }

        public byte[] InterpretacijaInterakcijFiltered(int tipInterakcije, StopnjaMonografije stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] zdravila, out StopnjaTveganja maxStopnjaTveganja)
        {
            // Delegates with null new medications, so every interaction that passes the
            // server-side filters appears in the report.
            return InterpretacijaInterakcijFiltered(tipInterakcije, stopnjaMonografije, resnost, ravenDokumentacije, obravnava, nastop, zdravila, null, out maxStopnjaTveganja);
        }

        /// <summary>
        /// The PDF step is shared with the unfiltered path, so the report layout does not reflect
        /// which filters were used.
        /// </summary>
        public byte[] InterpretacijaInterakcijFiltered(int tipInterakcije, StopnjaMonografije stopnjaMonografije, int resnost, int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] zdravila, Zdravilo[] novaZdravila, out StopnjaTveganja maxStopnjaTveganja)
        {
            AnalizaInterakcij analizaInterakcij = AnalizaInterakcijZdravilInUcinkovinFiltered(tipInterakcije, stopnjaMonografije, resnost, ravenDokumentacije, obravnava, nastop, zdravila, novaZdravila);
            var stream = InterpretacijaInterakcij(analizaInterakcij, out maxStopnjaTveganja);
            return stream.ToArray();
        }

        #endregion

        #region IMPLEMENTATION OF INTERFACE IDisposable

        /// <summary>
        /// Only detaches the configuration handler. The proxy is not disposed here.
        /// </summary>
        public void Dispose()
        {
            IKConfig.OnConfigurationChanged -= OnConfigurationChanged;
        }

        #endregion

        #region STATIC METHODS

        /// <summary>
        /// Preveri ali je pri interakciji prisotno novo zdravilo. Interakcije pri katerih ni prisotnega novega zdravila so neupoštevane
        /// </summary>
        /// <param name="interakcija"></param>
        /// <param name="novaZdravila"></param>
        /// <returns></returns>
        private static bool IsInteractionRelatedToNewMedicine(Interakcija interakcija, Zdravilo[] novaZdravila)
        {
            if (interakcija == null)
                return false;

            // Null means no knowledge of new medications and keeps everything. An empty array is
            // different: the loop never matches, so every interaction is dropped.
            if (novaZdravila == null) //No data about new medications -> notify of all possible interactions with any medicine
                return true;

            // A pair is kept when a new medication's national code equals either element's
            // CbzSifra, or when both its form code and form name equal those of either element.
            // Empty codes or names never take part in matching.
            foreach (var me in novaZdravila)
                if (!string.IsNullOrEmpty(me.NacionalnaSifra) && (me.NacionalnaSifra == interakcija.Element1.CbzSifra || me.NacionalnaSifra == interakcija.Element2.CbzSifra) ||
                    !string.IsNullOrEmpty(me.FarmacevtskaOblikaNaziv) && ((me.FarmacevtskaOblikaKoda == interakcija.Element1.FarmacevtskaOblikaKoda && me.FarmacevtskaOblikaNaziv == interakcija.Element1.FarmacevtskaOblikaNaziv)
                                                                       || (me.FarmacevtskaOblikaKoda == interakcija.Element2.FarmacevtskaOblikaKoda && me.FarmacevtskaOblikaNaziv == interakcija.Element2.FarmacevtskaOblikaNaziv)))
                    return true;

            return false;
        }

        /// <summary>
        /// Same null and empty rules as the interaction check, but matching uses only the national
        /// code against the contraindication's Zdravilo.
        /// </summary>
        private static bool IsContraindicationRelatedToNewMedicine(KontraindikacijaZdravilo kontraindikacijaZdravilo, Zdravilo[] novaZdravila)
        {
            if (kontraindikacijaZdravilo == null)
                return false;

            if (novaZdravila == null) //No data about new medications -> notify of all possible contraindications with any medicine
                return true;

            foreach (var me in novaZdravila)
                if (!string.IsNullOrEmpty(me.NacionalnaSifra) && me.NacionalnaSifra == kontraindikacijaZdravilo.Zdravilo)
                    return true;

            return false;
        }

        /// <summary>
        /// Notes are copied first so that status and messages survive even when no analysis
        /// follows. Pairs are mapped, filtered by new medications, and collected from both the flat
        /// list and each content entry.
        /// </summary>
        private static AnalizaInterakcij ParseInteractions(InteractionService.Rezultat rezultat, Zdravilo[] novaZdravila)
        {
            if (rezultat == null)
                return null;

            var analizaInterakcij = new AnalizaInterakcij();
            var interakcije = new List<Interakcija>();
            var monografije = new List<Monografija>();

            if (rezultat.Opombe != null)
            {
                analizaInterakcij.Napaka = rezultat.Opombe.Sporocila;
                analizaInterakcij.NeznanaZdravila = ParseNeznanaZdravila(rezultat.Opombe.SifreZdravilBrezGenericIid);
                analizaInterakcij.IdTransakcije = rezultat.Opombe.IdTransakcije;
                // The numeric status id is parsed into the local Status enum by its string form.
                // Without a status object, Status keeps its default value.
                if (rezultat.Opombe.Status != null)
                    analizaInterakcij.Status = (Status)Enum.Parse(typeof(Status), rezultat.Opombe.Status.ID.ToString());
            }

            // Returning here leaves Interakcije and Monografije null, which the public callers
            // report as missing data unless an earlier status check throws.
            if (rezultat.Analiza == null)
                return analizaInterakcij;

            // Mapping happens before filtering, so a pair with an unrecognised risk rating throws
            // even if it would have been filtered out.
            if (rezultat.Analiza.interactPairList != null)
            {
                foreach (InteractionService.interactPair pair in rezultat.Analiza.interactPairList)
                {
                    var interakcijaElemnet = MapToInteractionPair(pair);
                    if (IsInteractionRelatedToNewMedicine(interakcijaElemnet, novaZdravila))
                        interakcije.Add(interakcijaElemnet);
                }
            }

            if (rezultat.Analiza.interactPairListAndContent != null)
            {
                foreach (var analizaContent in rezultat.Analiza.interactPairListAndContent)
                {
                    if (analizaContent.interactPairList != null)
                    {
                        foreach (InteractionService.interactPair pair in analizaContent.interactPairList)
                        {
                            var interakcijaElemnet = MapToInteractionPair(pair);
                            if (IsInteractionRelatedToNewMedicine(interakcijaElemnet, novaZdravila))
                                interakcije.Add(interakcijaElemnet);
                        }
                    }

                    // Monographs are read after the pairs of the same entry. A monograph matches
                    // pairs collected so far, from the flat list and from this or earlier entries.
                    if (analizaContent.interactMonographList != null)
                        foreach (InteractionService.interactMonograph monograph in analizaContent.interactMonographList)
                        {
                            var monografija = MapToMonograph(monograph);
                            // Keeps only monographs whose document id belongs to a kept
                            // interaction, so filtering by new medications also removes their
                            // monographs.
                            if (interakcije.Any(i => i.DokumentId == monografija.DokumentId))
                            {
                                monografije.Add(monografija);
                            }

                        }
                }
            }

            // Both arrays are always set here, even when empty, so reaching this point never
            // leaves Interakcije null.
            analizaInterakcij.Interakcije = interakcije.ToArray();
            analizaInterakcij.Monografije = monografije.ToArray();

            return analizaInterakcij;
        }

        /// <summary>
        /// Fills status and messages from the notes in the same way as the interaction parser, but
        /// does not read the unknown-medication codes from there.
        /// </summary>
        private static AnalizaWADA ParseWADA(InteractionService.Rezultat rezultat)
        {
            if (rezultat == null)
                return null;

            var WADA = new AnalizaWADA();
            var zdravila = new List<WADAZdravilo>();

            if (rezultat.Opombe != null)
            {
                WADA.Napaka = rezultat.Opombe.Sporocila;
                WADA.IdTransakcije = rezultat.Opombe.IdTransakcije;
                if (rezultat.Opombe.Status != null)
                    WADA.Status = (Status)Enum.Parse(typeof(Status), rezultat.Opombe.Status.ID.ToString());
            }

            // An empty or missing list returns the model with Zdravila null, which AnalizaWADA
            // rejects.
            if (rezultat.Zdravila == null || rezultat.Zdravila.Length < 1)
                return WADA;

            var nezananaZdavila = new List<string>();
            // Items with a Code are mapped fully. Items without one but with a CBZ code are listed
            // as unknown. Items with neither are dropped.
            foreach (InteractionService.WadaItem wadaItem in rezultat.Zdravila)
            {
                if (!string.IsNullOrEmpty(wadaItem.Code))
                {
                    var wadaZdvilo = MapToWADAZdravilo(wadaItem);
                    zdravila.Add(wadaZdvilo);
                }
                else if (!string.IsNullOrEmpty(wadaItem.CBZCode))
                {
                    nezananaZdavila.Add(wadaItem.CBZCode);
                }
            }

            WADA.Zdravila = zdravila.ToArray();
            WADA.NeznanaZdravila = nezananaZdavila.ToArray();
            return WADA;
        }

        /// <summary>
        /// Returns early with KontraindikacijeZdravilo null when the list is missing, so the
        /// caller's final check fires unless a status check throws first.
        /// </summary>
        private static Kontraindikacije ParseContraindications(InteractionService.Rezultat rezultat, Zdravilo[] novaZdravila)
        {
            if (rezultat == null)
                return null;

            var kontraindikacije = new Kontraindikacije();
            if (rezultat.Opombe != null)
            {
                kontraindikacije.Napaka = rezultat.Opombe.Sporocila;
                kontraindikacije.NeznanaZdravila = ParseNeznanaZdravila(rezultat.Opombe.SifreZdravilBrezGenericIid);
                kontraindikacije.IdTransakcije = rezultat.Opombe.IdTransakcije;
                if (rezultat.Opombe.Status != null)
                    kontraindikacije.Status = (Status)Enum.Parse(typeof(Status), rezultat.Opombe.Status.ID.ToString());
            }

            if (rezultat.KontraindikacijeList == null)
                return kontraindikacije;

            var kontraindikacijaZdravilo = new List<KontraindikacijaZdravilo>();
            // Each entry is converted before filtering, so any embedded monograph is deserialized
            // even for entries that are then dropped.
            foreach (var contraindication in rezultat.KontraindikacijeList)
            {
                var contraindicationItem = ParseContraindication(contraindication);
                if (IsContraindicationRelatedToNewMedicine(contraindicationItem, novaZdravila))
                    kontraindikacijaZdravilo.Add(contraindicationItem);
            }
            kontraindikacije.KontraindikacijeZdravilo = kontraindikacijaZdravilo.ToArray();

            return kontraindikacije;
        }

        /// <summary>
        /// Each of the four criteria lists goes through its own overload. A missing list stays null
        /// rather than becoming empty.
        /// </summary>
        private static KontraindikacijaZdravilo ParseContraindication(InteractionService.Kontraindikacije kontraindikacija)
        {
            return new KontraindikacijaZdravilo()
            {
                Zdravilo = kontraindikacija.CbzSifra,
                Naziv = kontraindikacija.Naziv,
                Nosecnost = ParseContraindicationData(kontraindikacija.NosecnostList),
                Dojenje = ParseContraindicationData(kontraindikacija.DojenjeList),
                Starost = ParseContraindicationData(kontraindikacija.StarostList),
                Spol = ParseContraindicationData(kontraindikacija.SpolList)
            };
        }

        /// <summary>
        /// The four overloads differ only in the generated proxy type they accept. Each maps
        /// answer, level and deserialized monograph JSON in input order, and returns null for null
        /// input.
        /// </summary>
        private static KontraindikacijaPodatki[] ParseContraindicationData(InteractionService.Nosecnost[] nosecnost)
        {
            if (nosecnost == null)
                return null;

            return nosecnost.Select(n => 
            new KontraindikacijaPodatki()
            {
                Odgovor = n.Odgovor,
                Stopnja = ParseContraindicationLevel(n.Stopnja),
                Monografija = SerializationHelper.Deserialize<MonografijaKontraindikacije>(n.Monograph)
            }).ToArray();
        }

        private static KontraindikacijaPodatki[] ParseContraindicationData(InteractionService.Dojenje[] dojenje)
        {
            if (dojenje == null)
                return null;

            return dojenje.Select(d =>
            new KontraindikacijaPodatki()
            {
                Odgovor = d.Odgovor,
                Stopnja = ParseContraindicationLevel(d.Stopnja),
                Monografija = SerializationHelper.Deserialize<MonografijaKontraindikacije>(d.Monograph)
            }).ToArray();
        }

        private static KontraindikacijaPodatki[] ParseContraindicationData(InteractionService.Starost[] starost)
        {
            if (starost == null)
                return null;

            return starost.Select(s =>
            new KontraindikacijaPodatki()
            {
                Odgovor = s.Odgovor,
                Stopnja = ParseContraindicationLevel(s.Stopnja),
                Monografija = SerializationHelper.Deserialize<MonografijaKontraindikacije>(s.Monograph)
            }).ToArray();
        }

        private static KontraindikacijaPodatki[] ParseContraindicationData(InteractionService.Spol[] spol)
        {
            if (spol == null)
                return null;

            return spol.Select(s =>
            new KontraindikacijaPodatki()
            {
                Odgovor = s.Odgovor,
                Stopnja = ParseContraindicationLevel(s.Stopnja),
                Monografija = SerializationHelper.Deserialize<MonografijaKontraindikacije>(s.Monograph)
            }).ToArray();
        }

        /// <summary>
        /// Exact, case-sensitive comparison with five English labels. For example "Use cautiously"
        /// gives Previdno, while null, "use cautiously" or any other text falls back to
        /// Informativno.
        /// </summary>
        private static StopnjaKontraindikacije ParseContraindicationLevel(string stopnja)
        {
            if (stopnja == "Informational")
                return StopnjaKontraindikacije.Informativno;
            if (stopnja == "Use cautiously")
                return StopnjaKontraindikacije.Previdno;
            if (stopnja == "Extreme caution")
                return StopnjaKontraindikacije.SkrajnoPrevidno;
            if (stopnja == "Not recommended")
                return StopnjaKontraindikacije.Odsvetovano;
            if (stopnja == "Contraindicated")
                return StopnjaKontraindikacije.Kontraindikacija;
            return StopnjaKontraindikacije.Informativno;

        }

        /// <summary>
        /// Always returns an array, empty when the service lists no unknown codes. Only code and
        /// name are carried over.
        /// </summary>
        private static Zdravilo[] ParseNeznanaZdravila(InteractionService.Zdravilo[] zdravilo)
        {
            var zdravila = new List<Zdravilo>();
            if (zdravilo != null && zdravilo.Length > 0)
                zdravila.AddRange(zdravilo.Select(z => new Zdravilo()
                {
                    NacionalnaSifra = z.cbzSifra,
                    PoimenovanjeZdravila = z.cbzNaziv
                }));
            return zdravila.ToArray();
        }

        /// <summary>
        /// Only the first fields entry is read. When there are none, the monograph is returned with
        /// no text and no DokumentId.
        /// </summary>
        private static Monografija MapToMonograph(InteractionService.interactMonograph monograph)
        {
            var element = new Monografija();
            if (monograph.interactMonographFields != null && monograph.interactMonographFields.Length > 0)
            {
                // Each text field is copied only when its wrapper object exists, so absent parts
                // stay at their default.
                if (monograph.interactMonographFields[0].discussion != null)
                    element.Razlaga = monograph.interactMonographFields[0].discussion.Value;
                if (monograph.interactMonographFields[0].footnotes != null)
                    element.Opombe = monograph.interactMonographFields[0].footnotes.Value;
                if (monograph.interactMonographFields[0].management != null)
                    element.Priporocila = monograph.interactMonographFields[0].management.Value;
                if (monograph.interactMonographFields[0].onset != null)
                    element.Nastop = monograph.interactMonographFields[0].onset.Value;
                if (monograph.interactMonographFields[0].reliability != null)
                    element.Zanesljivost = monograph.interactMonographFields[0].reliability.Value;
                if (monograph.interactMonographFields[0].risk != null)
                    element.Tveganje = monograph.interactMonographFields[0].risk.Value;
                if (monograph.interactMonographFields[0].severity != null)
                    element.Resnost = monograph.interactMonographFields[0].severity.Value;
                if (monograph.interactMonographFields[0].summary != null)
                    element.Povzetek = monograph.interactMonographFields[0].summary.Value;
                if (monograph.interactMonographFields[0].title != null)
                    element.Naslov = monograph.interactMonographFields[0].title.Value;
                if (monograph.interactMonographFields[0].members != null)
                    element.Clani = monograph.interactMonographFields[0].members.Value;

                // The translation helpers run after all fields are copied because they work on the
                // filled element.
                InterpretationHelper.TranslateJakostInterakcijeFromMonografija(element);
                InterpretationHelper.TranslateOcenaZanesljivostiFromMonografija(element);
                InterpretationHelper.TranslateNastopFromMonografija(element);

                // This id is what ParseInteractions compares with each interaction's DokumentId.
                element.DokumentId = monograph.documentId;
            }
            return element;
        }

        private static Interakcija MapToInteractionPair(InteractionService.interactPair pair)
        {
            // riskRating is parsed case-insensitively by name into StopnjaTveganja. A null or
            // unmatched rating throws from Enum.Parse and aborts the whole parse.
            return new Interakcija
            {
                Element1 = MapToInteractionItem(pair.item1),
                Element2 = MapToInteractionItem(pair.item2),
                StopnjaTveganja = (StopnjaTveganja)Enum.Parse(typeof(StopnjaTveganja), pair.riskRating, true),
                DokumentId = pair.docId
            };
        }

        private static WADAZdravilo MapToWADAZdravilo(InteractionService.WadaItem wadaItem)
        {
            bool DovoljenoIzvenTekmovanj;
            if (!Boolean.TryParse(wadaItem.AllowedOutOfCompetition, out DovoljenoIzvenTekmovanj))
                DovoljenoIzvenTekmovanj = false;
            //temporary change - default value if no value from WADA:
            DovoljenoIzvenTekmovanj = false;
            bool DovoljenoZaZenske;
            if (!Boolean.TryParse(wadaItem.AllowedOutOfCompetition, out DovoljenoZaZenske))
                DovoljenoZaZenske = false;
            //temporary change - default value if no value from WADA:
            DovoljenoZaZenske = false;
            // Resnost, Ucinkovina and Sekcija are built only when their source object exists, and
            // stay null otherwise.
            var wadaZdravilo = new WADAZdravilo
            {
                DovoljenoIzvenTekmovanj = DovoljenoIzvenTekmovanj,
                DovoljenoZaZenske = DovoljenoZaZenske,
                Koda = wadaItem.Code,
                KodaCBZ = wadaItem.CBZCode,
                Monografija = wadaItem.Substance != null ? SerializationHelper.Deserialize<MonografijaWADA>(wadaItem.ProfessionalMonograph) : null,
                Opozorilo = wadaItem.Alert,
                RazredOpozorila = wadaItem.AlertClass,
                Resnost = wadaItem.Severity != null ? new WADAResnost { Raven = wadaItem.Severity.Level, Koda = wadaItem.Severity.Code, Naziv = wadaItem.Severity.Name } : null,
                Status = wadaItem.Status,
                Tip = wadaItem.Kind,
                Ucinkovina = wadaItem.Substance != null ? new WADAUcinkovina { Tip = wadaItem.Substance.Type, Koda = wadaItem.Substance.Code, Naziv = wadaItem.Substance.Name } : null,
                Sekcija = wadaItem.ListSection != null ? new WADASekcija { Koda = wadaItem.ListSection.Code, Naziv = wadaItem.ListSection.Name } : null
            };
            return wadaZdravilo;
        }

        /// <summary>
        /// Two overloads are needed because item1 and item2 are distinct generated types with the
        /// same members. Without a preparation object, the form code is 0, the form name is null
        /// and Ucinkovine is null.
        /// </summary>
        private static ElementInterakcije MapToInteractionItem(InteractionService.item1 item1)
        {
            return new ElementInterakcije
            {
                CbzSifra = item1.cbzSifra,
                Ime = item1.name,
                GenericniId = item1.genericId,
                GlobalniId = item1.globalId,
                ZnamkaId = item1.brandId,
                CbzNaziv = item1.cbzNaziv,
                FarmacevtskaOblikaKoda = item1.Pripravek != null ? item1.Pripravek.FarmacevtskaOblikaID : 0,
                FarmacevtskaOblikaNaziv = item1.Pripravek != null ? item1.Pripravek.FarmacevtskaOblika : null,
                Ucinkovine = MapToUcinkovine(item1.Pripravek)
            };
        }

        private static ElementInterakcije MapToInteractionItem(InteractionService.item2 item2)
        {
            return new ElementInterakcije
            {
                CbzSifra = item2.cbzSifra,
                Ime = item2.name,
                GenericniId = item2.genericId,
                GlobalniId = item2.globalId,
                ZnamkaId = item2.brandId,
                CbzNaziv = item2.cbzNaziv,
                FarmacevtskaOblikaKoda = item2.Pripravek != null ? item2.Pripravek.FarmacevtskaOblikaID : 0,
                FarmacevtskaOblikaNaziv = item2.Pripravek != null ? item2.Pripravek.FarmacevtskaOblika : null,
                Ucinkovine = MapToUcinkovine(item2.Pripravek)
            };
        }

        /// <summary>
        /// Converts numeric substance ids back to strings and leaves Jakost unset. It returns null
        /// when either the preparation or its list is missing.
        /// </summary>
        private static Ucinkovina[] MapToUcinkovine(InteractionService.PripravekModel pripravekModel)
        {
            if (pripravekModel == null || pripravekModel.Ucinkovine == null)
                return null;
            return pripravekModel.Ucinkovine.Select(u => new Ucinkovina
            {
                Naziv = u.UcinkovinaNaziv,
                Sifra = u.UcinkovinaID.ToString(),
                Jakost = null
            }).ToArray();
        }

        #endregion

        #region INSTANCE CREATION OF PDF DOCUMENTS

        /// <summary>
        /// The summary step must run before the documents step because it produces the list of
        /// monograph ids to append and the highest risk level returned through the out parameter.
        /// </summary>
        private MemoryStream InterpretacijaInterakcij(AnalizaInterakcij interactionAnalysis, out StopnjaTveganja maxStopnjaTveganja)
        {
            MemoryStream stream = new MemoryStream();
            Document document = InterpretationHelper.CreateDocument(interactionAnalysis, stream);
            InterpretationHelper.DefineStyles(document);
            List<string> documentIdList;
            InterpretationHelper.AddInterpretationSummary(document, interactionAnalysis, out documentIdList, out maxStopnjaTveganja);
            AddInterpretationDocuments(document, interactionAnalysis, documentIdList);
            // Closing finishes the PDF in the stream, so the bytes are complete only after this
            // call.
            document.Close();
            return stream;
        }

        /// <summary>
        /// Writes a patient summary, then one report per kept medication, each followed by a page
        /// break.
        /// </summary>
        private MemoryStream InterpretacijaKontraindikacij(Kontraindikacije contraindicationAnalysis, KontraindikacijeFilter filter)
        {
            MemoryStream stream = new MemoryStream();
            // The Cp1250 code page lets the standard Times font show Central European letters such
            // as č.
            BaseFont bfTimes = BaseFont.CreateFont("Times-Roman", "Cp1250", BaseFont.EMBEDDED);
            PdfWriter pdfWriter;
            Document document = ContraindicationHelper.CreateDocument(contraindicationAnalysis, stream, bfTimes, out pdfWriter);
            ContraindicationHelper.AddPatientSummary(document, contraindicationAnalysis, filter, pdfWriter, bfTimes);
            // The list is never null here, because AnalizaKontraindikacijZdravil throws before
            // returning a result without it.
            foreach (KontraindikacijaZdravilo kontraindikacijaZdravilo in contraindicationAnalysis.KontraindikacijeZdravilo)
            {
                ContraindicationHelper.AddMedicationReport(document, kontraindikacijaZdravilo, filter, pdfWriter, bfTimes);
                document.NewPage();
            }
            document.Close();
            return stream;
        }

        /// <summary>
        /// Writes the summary, then the unknown-medication section, then the detailed analysis, in
        /// that order in the document.
        /// </summary>
        private MemoryStream InterpretacijaWADA(AnalizaWADA WADAanalysis)
        {
            MemoryStream stream = new MemoryStream();
            BaseFont bfTimes = BaseFont.CreateFont("Times-Roman", "Cp1250", BaseFont.EMBEDDED);
            PdfWriter pdfWriter;
            Document document = WADAHelper.CreateDocument(WADAanalysis, stream, bfTimes, out pdfWriter);
            WADAHelper.AddWADASummary(document, WADAanalysis, pdfWriter, bfTimes);
            WADAHelper.AddUnknownMedications(document, WADAanalysis.NeznanaZdravila);
            WADAHelper.AddWADAAnalysis(document, WADAanalysis, pdfWriter, bfTimes);
            document.Close();
            return stream;
        }

        /// <summary>
        /// Makes one extra service call per id. Ids whose document is null or empty are skipped
        /// without a header.
        /// </summary>
        private void AddInterpretationDocuments(Document document, AnalizaInterakcij interactionAnalysis, List<string> documentIdList)
        {
            int docCounter = 0;
            foreach (string documentId in documentIdList)
            {
                // The counter advances before the emptiness check, so numbering follows list
                // position. For ids a, b and c with b empty, the headers are numbered 1 and 3.
                docCounter += 1;
                string htmlDocument = PridobiDokumentZaId(documentId);
                if (!string.IsNullOrEmpty(htmlDocument))
                {
                    InterpretationHelper.AddHtmlInterpretationDocumentHeader(document, documentId, interactionAnalysis, docCounter);
                    InterpretationHelper.AddHtmlInterpretationDocument(document, htmlDocument);
                }
            }
        }

        #endregion

        /// <summary>
        /// Ignores null configurations and empty URLs, so the proxy keeps its previous address in
        /// those cases.
        /// </summary>
        private void OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            if (konfiguracija != null && konfiguracija.KonfiguracijaInterakcije != null && !string.IsNullOrEmpty(konfiguracija.KonfiguracijaInterakcije.Url))
                ws.Url = konfiguracija.KonfiguracijaInterakcije.Url;
        }
    }
}
