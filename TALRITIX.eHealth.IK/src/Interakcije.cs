/*
 * Provides drug interaction, contraindication and WADA checks and configuration calls through one
 * COM-visible class that mostly passes work to InteractionServiceAdapter and ConfigCommon. Each
 * typed method logs its inputs and merges the existing and new drug lists into one array. It then
 * hands Execution.ExecuteAndHandleErrors a delegate that calls the adapter and a delegate that
 * copies the adapter's untyped result into the response object. Methods taking Zdravilo arrays
 * also pass a delegate that validates the merged list and any filter. Each XML method deserializes
 * its string arguments, calls the matching typed method, serializes the response and turns any
 * exception into SplosnaIzjema. The timed methods share one per-instance Stopwatch between their
 * call and result delegates.
 */
using log4net;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Interakcije;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;
using TALRITIX.eHealth.IK.Validation;
using TALRITIX.eHealth.IK.Vmesniki;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM clients reach
    /// the members only through IInterakcije, and the fixed Guid keeps the class identity stable
    /// across builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1A6F678B-701C-4D93-A66B-2FED10F59E5D")]
    public class Interakcije : IInterakcije
    {
        /// <summary>
        /// One logger is shared by all instances, keyed to this class's type.
        /// </summary>
        private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each instance builds its own adapter in the constructor, and every service call below
        /// goes through it.
        /// </summary>
        private readonly InteractionServiceAdapter interactionServiceAdapter;
        /// <summary>
        /// Reused by every timed call on this instance: it is started inside the call delegate and
        /// stopped inside the result delegate, so the logged span covers the adapter call plus
        /// whatever runs between the two delegates.
        /// </summary>
        private readonly Stopwatch stopwatch;

        public Interakcije()
        {
            stopwatch = new Stopwatch();
            interactionServiceAdapter = new InteractionServiceAdapter();
        }

        /// <summary>
        /// Both configuration methods return ConfigCommon's response unchanged; their XML variants
        /// further down only serialize it.
        /// </summary>
        public Odgovor KonfigurirajOkolje(string okolje)
        {
            return ConfigCommon.KonfigurirajOkolje(okolje);
        }
        public Odgovor Konfiguriraj(string konfiguracija)
        {
            return ConfigCommon.Konfiguriraj(konfiguracija);
        }

        /// <summary>
        /// Wraps each code in a Zdravilo that has only NacionalnaSifra set and passes no validation
        /// delegate; a null array makes Select throw inside the call delegate rather than before
        /// it.
        /// </summary>
        [Obsolete("Metoda je nadgrajena z novo metodo AnalizaInterakcijZdravilInUcinkovin.")]
        public AnalizaInterakcijOdgovor AnalizaInterakcijZdravil(int stopnjaMonografije, string[] sifreZdravil)
        {
            Log.Info(new object[] { stopnjaMonografije, sifreZdravil });

            return Execution.ExecuteAndHandleErrors<AnalizaInterakcijOdgovor>(() =>
                {
                    // Uses the adapter overload without a separate new-drug list.
                    return interactionServiceAdapter.AnalizaInterakcijZdravilInUcinkovin((StopnjaMonografije)stopnjaMonografije, sifreZdravil.Select(s => new Zdravilo { NacionalnaSifra = s }).ToArray());
                }, (objResult, odg) =>
                {
                    // A direct cast: a null result passes through as null, while a result of any
                    // other type throws InvalidCastException inside the result delegate.
                    odg.AnalizaInterakcij = (AnalizaInterakcij)objResult;
                });
        }

        /// <summary>
        /// Same as the two-list variant with no new drugs, so the merged list equals a copy of the
        /// input.
        /// </summary>
        public AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovin(int stopnjaMonografije, Zdravilo[] zdravila)
        {
            return AnalizaInterakcijZdravilInUcinkovin2(stopnjaMonografije, zdravila, null);
        }

        /// <summary>
        /// Example: two existing drugs and one new drug give a merged array of three with the new
        /// drug at index 2, and the adapter also receives the one-element new list on its own.
        /// </summary>
        public AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovin2(int stopnjaMonografije, Zdravilo[] dosedanjaZdravila, Zdravilo[] novaZdravila)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { stopnjaMonografije, dosedanjaZdravila, novaZdravila });

            // A null dosedanjaZdravila throws NullReferenceException here, before the wrapped
            // execution is reached. The copy keeps later changes to the merged array off the
            // caller's array.
            Zdravilo[] zdravila = new Zdravilo[dosedanjaZdravila.Length];
            Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);

            if (novaZdravila != null)
            {
                // When new drugs are given, the first copy is discarded and replaced by a combined
                // array: existing drugs first, new drugs after them, in their original order.
                zdravila = new Zdravilo[dosedanjaZdravila.Length + novaZdravila.Length];
                Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);
                Array.Copy(novaZdravila, 0, zdravila, dosedanjaZdravila.Length, novaZdravila.Length);
            }

            Log.Info(new object[] { zdravila });

            return Execution.ExecuteAndHandleErrors<AnalizaInterakcijOdgovor>(() =>
                {
                    // The adapter gets both the merged list and the new drugs alone; novaZdravila
                    // stays null for the single-list entry point.
                    return interactionServiceAdapter.AnalizaInterakcijZdravilInUcinkovin((StopnjaMonografije)stopnjaMonografije, zdravila, novaZdravila);
                }, (objResult, odg) =>
                {
                    odg.AnalizaInterakcij = (AnalizaInterakcij)objResult;
                }, () =>
                {
                    // Checks the merged list with cbzOnly false; the two-argument overload always
                    // asks for the null-or-empty check as well.
                    Validate(zdravila, false);
                });
        }

        public PridobiDokumentZaIdOdgovor PridobiDokumentZaId(string dokumentId)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { dokumentId });

            return Execution.ExecuteAndHandleErrors<PridobiDokumentZaIdOdgovor>(() =>
                {
                    return interactionServiceAdapter.PridobiDokumentZaId(dokumentId);
                }, (objResult, odg) =>
                {
                    // The as-cast leaves HtmlDokument null when the adapter returns something
                    // other than a string.
                    odg.HtmlDokument = objResult as string;
                });
        }

        [Obsolete("Metoda je nadgrajena z novo metodo InterpretacijaInterakcijZdravilInUcinkovin.")]
        public InterpretacijaInterakcijOdgovor InterpretacijaInterakcij(string[] sifreZdravil)
        {
            Log.Info(new object[] { sifreZdravil });

            // The initializer keeps the captured local definitely assigned so the result delegate
            // may read it; the out argument overwrites it once the adapter call returns.
            var ocenaTveganja = StopnjaTveganja.A;

            return Execution.ExecuteAndHandleErrors<InterpretacijaInterakcijOdgovor>(() =>
                {
                    return interactionServiceAdapter.InterpretacijaInterakcij(sifreZdravil.Select(s => new Zdravilo { NacionalnaSifra = s }).ToArray(),
                        out ocenaTveganja);
                }, (objResult, odg) =>
                {
                    // Both fields are set only for a non-null result; otherwise PdfDokument and
                    // OcenaTveganja keep whatever the response object was created with.
                    if (objResult != null)
                    {
                        odg.PdfDokument = objResult as byte[];
                        // The risk level reaches callers as the enum's underlying integer.
                        odg.OcenaTveganja = (int)ocenaTveganja;
                    }
                });
        }

        public InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovin(Zdravilo[] zdravila)
        {
            return InterpretacijaInterakcijZdravilInUcinkovin2(zdravila, null);
        }

        public InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovin2(Zdravilo[] dosedanjaZdravila, Zdravilo[] novaZdravila)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { dosedanjaZdravila, novaZdravila });

            Zdravilo[] zdravila = new Zdravilo[dosedanjaZdravila.Length];
            Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);

            if (novaZdravila != null)
            {
                zdravila = new Zdravilo[dosedanjaZdravila.Length + novaZdravila.Length];
                Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);
                Array.Copy(novaZdravila, 0, zdravila, dosedanjaZdravila.Length, novaZdravila.Length);
            }

            Log.Info(new object[] { zdravila });

            var ocenaTveganja = StopnjaTveganja.A;

            return Execution.ExecuteAndHandleErrors<InterpretacijaInterakcijOdgovor>(() =>
                {
                    // Timing needs both flags: when CasovnaDiagnostikaSpecified is false, the
                    // CasovnaDiagnostika value is ignored.
                    if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                    {
                        // Reset before Start so time left over from an earlier call on this
                        // instance is not added to this one.
                        stopwatch.Reset();
                        stopwatch.Start();
                    }
                    return interactionServiceAdapter.InterpretacijaInterakcij(zdravila, novaZdravila, out ocenaTveganja);
                }, (objResult, odg) =>
                {
                    // Stops and logs only under the same condition used to start. F1 gives one
                    // decimal in the current culture, so 1234.56 ms is logged as 1234.6 ms.
                    if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                    {
                        stopwatch.Stop();
                        Log.Info("DIAGNOSTIKA - trajanje pridobivanja podatkov in priprave interpretacije interakcij zdravil in učinkovin: " + stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
                    }
                    if (objResult != null)
                    {
                        odg.PdfDokument = objResult as byte[];
                        odg.OcenaTveganja = (int)ocenaTveganja;
                    }
                }, () =>
                {
                    Validate(zdravila, false);
                });
        }

        public AnalizaKontraindikacijOdgovor AnalizaKontraindikacijZdravil(Zdravilo[] zdravila, KontraindikacijeFilter filter)
        {
            return AnalizaKontraindikacijZdravil2(zdravila, null, filter);
        }

        public AnalizaKontraindikacijOdgovor AnalizaKontraindikacijZdravil2(Zdravilo[] dosedanjaZdravila, Zdravilo[] novaZdravila, KontraindikacijeFilter filter)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { dosedanjaZdravila, novaZdravila });

            Zdravilo[] zdravila = new Zdravilo[dosedanjaZdravila.Length];
            Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);

            if (novaZdravila != null)
            {
                zdravila = new Zdravilo[dosedanjaZdravila.Length + novaZdravila.Length];
                Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);
                Array.Copy(novaZdravila, 0, zdravila, dosedanjaZdravila.Length, novaZdravila.Length);
            }

            Log.Info(new object[] { zdravila });
            // A null filter is not serialized for the log; the validation delegate later rejects
            // it with SplosnaIzjema.
            if (filter != null)
            {
                Log.Info(SerializationHelper.Serialize(filter));
            }

            return Execution.ExecuteAndHandleErrors<AnalizaKontraindikacijOdgovor>(() =>
                {
                    if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                    {
                        stopwatch.Reset();
                        stopwatch.Start();
                    }
                    // Returns the structured contraindication result, which the result delegate
                    // below reads as Kontraindikacije.
                    return interactionServiceAdapter.AnalizaKontraindikacijZdravil(zdravila, novaZdravila, filter);
                }, (objResult, odg) =>
                {
                    if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                    {
                        stopwatch.Stop();
                        Log.Info("DIAGNOSTIKA - trajanje pridobivanja podatkov in priprave analize kontraindikacij zdravil: " + stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
                    }
                    if (objResult != null)
                    {
                        // The as-cast leaves Kontraindikacije null when the result is not of that
                        // type.
                        odg.Kontraindikacije = objResult as Kontraindikacije;
                    }
                }, () =>
                {
                    // Contraindication checks validate the drugs with cbzOnly true, while
                    // interaction checks use false. The drugs are checked before the filter, so if
                    // the drug check throws, the filter check is not reached.
                    Validate(zdravila, true);
                    Validate(filter);
                });
        }

        public InterpretacijaKontraindikacijOdgovor InterpretacijaKontraindikacijZdravil(Zdravilo[] zdravila, KontraindikacijeFilter filter)
        {
            return InterpretacijaKontraindikacijZdravil2(zdravila, null, filter);
        }

        public InterpretacijaKontraindikacijOdgovor InterpretacijaKontraindikacijZdravil2(Zdravilo[] dosedanjaZdravila, Zdravilo[] novaZdravila, KontraindikacijeFilter filter)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { dosedanjaZdravila, novaZdravila });

            Zdravilo[] zdravila = new Zdravilo[dosedanjaZdravila.Length];
            Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);

            if (novaZdravila != null)
            {
                zdravila = new Zdravilo[dosedanjaZdravila.Length + novaZdravila.Length];
                Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);
                Array.Copy(novaZdravila, 0, zdravila, dosedanjaZdravila.Length, novaZdravila.Length);
            }

            Log.Info(new object[] { zdravila });
            if (filter != null)
            {
                Log.Info(SerializationHelper.Serialize(filter));
            }

            return Execution.ExecuteAndHandleErrors<InterpretacijaKontraindikacijOdgovor>(() =>
                {
                    if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                    {
                        stopwatch.Reset();
                        stopwatch.Start();
                    }
                    // Same inputs as the contraindication analysis, but the adapter returns a
                    // document, which is stored as PDF bytes below.
                    return interactionServiceAdapter.InterpretacijaKontraindikacijZdravil(zdravila, novaZdravila, filter);
                }, (objResult, odg) =>
                {
                    if (IKConfig.Konfiguracija.CasovnaDiagnostikaSpecified && IKConfig.Konfiguracija.CasovnaDiagnostika)
                    {
                        stopwatch.Stop();
                        Log.Info("DIAGNOSTIKA - trajanje pridobivanja podatkov in priprave interpretacije kontraindikacij zdravil: " + stopwatch.Elapsed.TotalMilliseconds.ToString("F1") + " ms.");
                    }
                    if (objResult != null)
                    {
                        // Only the PDF is returned here; this response has no risk level.
                        odg.PdfDokument = objResult as byte[];
                    }
                }, () =>
                {
                    Validate(zdravila, true);
                    Validate(filter);
                });
        }

        /// <summary>
        /// Unlike the newer XML methods, this one does no null-or-empty check on the codes before
        /// calling the typed method.
        /// </summary>
        [Obsolete("Metoda je nadgrajena z novo metodo AnalizaInterakcijZdravilInUcinkovinXML.")]
        public string AnalizaInterakcijZdravilXML(int stopnjaMonografije, string[] sifreZdravil)
        {
            try
            {
                AnalizaInterakcijOdgovor odg = AnalizaInterakcijZdravil(stopnjaMonografije, sifreZdravil);
                if (odg != null)
                {
                    // A null typed response skips serialization and falls through to return null.
                    return SerializationHelper.Serialize<AnalizaInterakcijOdgovor>(odg);
                }
            }
            catch (Exception ex)
            {
                // This catch is repeated in every XML method: it logs only the message and throws
                // a new SplosnaIzjema carrying that same message, so callers always get
                // SplosnaIzjema whatever the original exception type was.
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }

            return null;
        }

        public string AnalizaInterakcijZdravilInUcinkovinXML(int stopnjaMonografije, string[] zdravila)
        {
            return AnalizaInterakcijZdravilInUcinkovin2XML(stopnjaMonografije, zdravila, null);
        }

        /// <summary>
        /// Each string in both arrays is deserialized separately into one Zdravilo, and the typed
        /// two-list method does the merging and validation.
        /// </summary>
        public string AnalizaInterakcijZdravilInUcinkovin2XML(int stopnjaMonografije, string[] dosedanjaZdravila, string[] novaZdravila)
        {
            try
            {
                // This SplosnaIzjema is thrown inside the try, so the catch below logs it and
                // rethrows a new SplosnaIzjema with the same message.
                if (dosedanjaZdravila == null || dosedanjaZdravila.Length == 0)
                {
                    throw new SplosnaIzjema("Seznam zdravil za preverjanje interakcij ni podan.");
                }

                Zdravilo[] ds = dosedanjaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();

                // A null new list stays null rather than becoming empty, so the typed method skips
                // the combined-array branch.
                Zdravilo[] ns = null;
                if (novaZdravila != null)
                {
                    ns = novaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();
                }

                AnalizaInterakcijOdgovor odg = AnalizaInterakcijZdravilInUcinkovin2(stopnjaMonografije, ds, ns);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<AnalizaInterakcijOdgovor>(odg);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// The only response content is the HTML string, which is serialized together with the rest
        /// of the response object.
        /// </summary>
        public string PridobiDokumentZaIdXML(string dokumentId)
        {
            try
            {
                PridobiDokumentZaIdOdgovor odg = PridobiDokumentZaId(dokumentId);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<PridobiDokumentZaIdOdgovor>(odg);
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

        [Obsolete("Metoda je nadgrajena z novo metodo InterpretacijaInterakcijZdravilInUcinkovinXML.")]
        public string InterpretacijaInterakcijXML(string[] sifreZdravil)
        {
            try
            {
                // Codes are passed as plain strings, not deserialized, because the obsolete typed
                // method builds its own Zdravilo objects.
                InterpretacijaInterakcijOdgovor odg = InterpretacijaInterakcij(sifreZdravil);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<InterpretacijaInterakcijOdgovor>(odg);
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

        public string InterpretacijaInterakcijZdravilInUcinkovinXML(string[] zdravila)
        {
            return InterpretacijaInterakcijZdravilInUcinkovin2XML(zdravila, null);
        }

        /// <summary>
        /// Mirrors the interaction-analysis XML method, but calls the interpretation method, whose
        /// response carries a PDF and a risk level.
        /// </summary>
        public string InterpretacijaInterakcijZdravilInUcinkovin2XML(string[] dosedanjaZdravila, string[] novaZdravila)
        {
            try
            {
                if (dosedanjaZdravila == null || dosedanjaZdravila.Length == 0)
                {
                    throw new SplosnaIzjema("Seznam zdravil za preverjanje interakcij ni podan.");
                }

                Zdravilo[] ds = dosedanjaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();

                Zdravilo[] ns = null;
                if (novaZdravila != null)
                {
                    ns = novaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();
                }

                InterpretacijaInterakcijOdgovor odg = InterpretacijaInterakcijZdravilInUcinkovin2(ds, ns);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<InterpretacijaInterakcijOdgovor>(odg);
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

        public string AnalizaKontraindikacijZdravilXML(string[] zdravila, string filter)
        {
            return AnalizaKontraindikacijZdravil2XML(zdravila, null, filter);
        }

        /// <summary>
        /// The filter string is logged raw and before the try block, so it is written even when its
        /// deserialization fails later.
        /// </summary>
        public string AnalizaKontraindikacijZdravil2XML(string[] dosedanjaZdravila, string[] novaZdravila, string filter)
        {
            Log.Info(filter);

            try
            {
                if (dosedanjaZdravila == null || dosedanjaZdravila.Length == 0)
                {
                    throw new SplosnaIzjema("Seznam zdravil za preverjanje kontraindikacij ni podan.");
                }

                // The filter is deserialized before the drug list, so a malformed filter string
                // fails before any drug string is read.
                KontraindikacijeFilter f = SerializationHelper.Deserialize<KontraindikacijeFilter>(filter);

                Zdravilo[] ds = dosedanjaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();

                Zdravilo[] ns = null;
                if (novaZdravila != null)
                {
                    ns = novaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();
                }

                // The deserialized filter goes to the typed method, whose validation delegate
                // applies the filter rules.
                AnalizaKontraindikacijOdgovor odg = AnalizaKontraindikacijZdravil2(ds, ns, f);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<AnalizaKontraindikacijOdgovor>(odg);
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

        public string InterpretacijaKontraindikacijZdravilXML(string[] zdravila, string filter)
        {
            return InterpretacijaKontraindikacijZdravil2XML(zdravila, null, filter);
        }

        /// <summary>
        /// Same flow as the contraindication analysis XML method, but the typed call returns a PDF
        /// instead of the structured result.
        /// </summary>
        public string InterpretacijaKontraindikacijZdravil2XML(string[] dosedanjaZdravila, string[] novaZdravila, string filter)
        {
            Log.Info(filter);

            try
            {
                if (dosedanjaZdravila == null || dosedanjaZdravila.Length == 0)
                {
                    throw new SplosnaIzjema("Seznam zdravil za preverjanje kontraindikacij ni podan.");
                }

                KontraindikacijeFilter f = SerializationHelper.Deserialize<KontraindikacijeFilter>(filter);

                Zdravilo[] ds = dosedanjaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();

                Zdravilo[] ns = null;
                if (novaZdravila != null)
                {
                    ns = novaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();
                }

                InterpretacijaKontraindikacijOdgovor odg = InterpretacijaKontraindikacijZdravil2(ds, ns, f);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<InterpretacijaKontraindikacijOdgovor>(odg);
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

        /// <summary>
        /// The typed configuration result is serialized directly with no null check, and any
        /// failure is rethrown as SplosnaIzjema.
        /// </summary>
        public string KonfigurirajOkoljeXML(string okolje)
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(KonfigurirajOkolje(okolje));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

        public string KonfigurirajXML(string konfiguracija)
        {
            try
            {
                return SerializationHelper.Serialize<Odgovor>(Konfiguriraj(konfiguracija));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

        /// <summary>
        /// Always requests the null-or-empty check; the three-argument overload is the only path
        /// that can turn it off.
        /// </summary>
        private void Validate(Zdravilo[] zdravila, bool cbzOnly)
        {
            Validate(zdravila, cbzOnly, true);
        }

        private void Validate(Zdravilo[] zdravila, bool cbzOnly, bool checkNullOrEmpty)
        {
            // All drug-list rules live in InteractionValidator; this class only picks the cbzOnly
            // flag for each kind of check.
            InteractionValidator.Validate(zdravila, cbzOnly, checkNullOrEmpty);
        }

        /// <summary>
        /// Rejects a missing filter, and for a male patient rejects breastfeeding or pregnancy
        /// queries; no other Spol value is limited here.
        /// </summary>
        private void Validate(KontraindikacijeFilter filter)
        {
            if (filter == null)
            {
                throw new SplosnaIzjema("Podati je potrebno iskalne parametre (filter).");
            }

            if (filter.Spol == S08Spol.Moski)
            {
                if (filter.Dojenje)
                {
                    throw new SplosnaIzjema("Poizvedovanje po kontraindikacijah dojenja ni mogoče za moškega pacienta.");
                }
                if (filter.Nosecnost)
                {
                    throw new SplosnaIzjema("Poizvedovanje po kontraindikacijah nosečnosti ni mogoče za moškega pacienta.");
                }
            }
        }
        /// <summary>
        /// Raw codes go straight to the adapter without any Zdravilo wrapping or validation
        /// delegate.
        /// </summary>
        public AnalizaWADAOdgovor AnalizaWADA(string[] sifreZdravil)
        {
            Log.Info(new object[] { sifreZdravil });

            return Execution.ExecuteAndHandleErrors<AnalizaWADAOdgovor>(() =>
            {
                return interactionServiceAdapter.AnalizaWADA(sifreZdravil);
            }, (objResult, odg) =>
            {
                // A direct cast, so a result of another type throws InvalidCastException inside
                // the result delegate.
                odg.AnalizaWADA = (AnalizaWADA)objResult;
            });
        }

        public InterpretacijaWADAOdgovor InterpretacijaWADA(string[] sifreZdravil)
        {
            Log.Info(new object[] { sifreZdravil });

            return Execution.ExecuteAndHandleErrors<InterpretacijaWADAOdgovor>(() =>
            {
                return interactionServiceAdapter.InterpretacijaWADA(sifreZdravil);
            }, (objResult, odg) =>
            {
                if (objResult != null)
                {
                    // The as-cast leaves PdfDokument null if the result is not a byte array.
                    odg.PdfDokument = objResult as byte[];

                }
            });
        }

        /// <summary>
        /// The codes are passed through unchanged; nothing is deserialized in the WADA XML methods.
        /// </summary>
        public string AnalizaWADAXML(string[] sifreZdravil)
        {
            try
            {
                AnalizaWADAOdgovor odg = AnalizaWADA(sifreZdravil);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<AnalizaWADAOdgovor>(odg);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }

            return null;
        }

        public string InterpretacijaWADAXML(string[] sifreZdravil)
        {
            try
            {
                InterpretacijaWADAOdgovor odg = InterpretacijaWADA(sifreZdravil);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<InterpretacijaWADAOdgovor>(odg);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }

            return null;
        }

        public AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovinFiltered(int tipInterakcije, int stopnjaMonografije, int resnost,
            int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] zdravila)
        {
            // Passes null for the new-drug list, so the merged list is just a copy of the input.
            return AnalizaInterakcijZdravilInUcinkovin2Filtered(tipInterakcije, stopnjaMonografije, resnost, ravenDokumentacije, obravnava, nastop, zdravila, null);
        }

        /// <summary>
        /// The integer filters are passed on unchecked; casting an int to an enum does not check
        /// that the value is a defined member. Only stopnjaMonografije among the filter values is
        /// logged.
        /// </summary>
        public AnalizaInterakcijOdgovor AnalizaInterakcijZdravilInUcinkovin2Filtered(int tipInterakcije, int stopnjaMonografije, int resnost,
            int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] dosedanjaZdravila, Zdravilo[] novaZdravila)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { stopnjaMonografije, dosedanjaZdravila, novaZdravila });

            Zdravilo[] zdravila = new Zdravilo[dosedanjaZdravila.Length];
            Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);

            if (novaZdravila != null)
            {
                zdravila = new Zdravilo[dosedanjaZdravila.Length + novaZdravila.Length];
                Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);
                Array.Copy(novaZdravila, 0, zdravila, dosedanjaZdravila.Length, novaZdravila.Length);
            }

            Log.Info(new object[] { zdravila });

            return Execution.ExecuteAndHandleErrors<AnalizaInterakcijOdgovor>(() =>
            {
                // The filtered adapter call receives the same merged list and separate new list as
                // the unfiltered one.
                return interactionServiceAdapter.AnalizaInterakcijZdravilInUcinkovinFiltered(tipInterakcije, (StopnjaMonografije)stopnjaMonografije,
                    resnost, ravenDokumentacije, obravnava, nastop, zdravila, novaZdravila);
            }, (objResult, odg) =>
            {
                odg.AnalizaInterakcij = (AnalizaInterakcij)objResult;
            }, () =>
            {
                // Same drug validation as the unfiltered interaction analysis; the integer filters
                // themselves are not validated here.
                Validate(zdravila, false);
            });
        }
        public InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovinFiltered(int tipInterakcije, int stopnjaMonografije,
            int resnost, int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] zdravila)
        {
            return InterpretacijaInterakcijZdravilInUcinkovin2Filtered(tipInterakcije, stopnjaMonografije, resnost, ravenDokumentacije, obravnava, nastop, zdravila, null);
        }

        /// <summary>
        /// Unlike the unfiltered interpretation, this path does no timing diagnostics and does not
        /// touch the shared Stopwatch.
        /// </summary>
        public InterpretacijaInterakcijOdgovor InterpretacijaInterakcijZdravilInUcinkovin2Filtered(int tipInterakcije, int stopnjaMonografije,
            int resnost, int ravenDokumentacije, int obravnava, int nastop, Zdravilo[] dosedanjaZdravila, Zdravilo[] novaZdravila)
        {
            Log.Info("Entering method...");
            Log.Info(new object[] { dosedanjaZdravila, novaZdravila });

            Zdravilo[] zdravila = new Zdravilo[dosedanjaZdravila.Length];
            Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);

            if (novaZdravila != null)
            {
                zdravila = new Zdravilo[dosedanjaZdravila.Length + novaZdravila.Length];
                Array.Copy(dosedanjaZdravila, zdravila, dosedanjaZdravila.Length);
                Array.Copy(novaZdravila, 0, zdravila, dosedanjaZdravila.Length, novaZdravila.Length);
            }

            Log.Info(new object[] { zdravila });

            // As in the unfiltered interpretation, this keeps the captured local definitely
            // assigned until the out argument sets it.
            var ocenaTveganja = StopnjaTveganja.A;

            return Execution.ExecuteAndHandleErrors<InterpretacijaInterakcijOdgovor>(() =>
            {
                return interactionServiceAdapter.InterpretacijaInterakcijFiltered(tipInterakcije, (StopnjaMonografije)stopnjaMonografije,
                    resnost, ravenDokumentacije, obravnava, nastop, zdravila, novaZdravila, out ocenaTveganja);
            }, (objResult, odg) =>
            {
                if (objResult != null)
                {
                    odg.PdfDokument = objResult as byte[];
                    odg.OcenaTveganja = (int)ocenaTveganja;
                }
            }, () =>
            {
                Validate(zdravila, false);
            });
        }
        /// <summary>
        /// Calls the two-list filtered XML method with no new drugs.
        /// </summary>
        public string AnalizaInterakcijZdravilInUcinkovinFilteredXML(int tipInterakcije, int stopnjaMonografije, int resnost,
            int ravenDokumentacije, int obravnava, int nastop, string[] zdravila)
        {
            return AnalizaInterakcijZdravilInUcinkovin2FilteredXML(tipInterakcije, stopnjaMonografije, resnost, ravenDokumentacije, obravnava, nastop, zdravila, null);
        }

        /// <summary>
        /// Filter integers are forwarded unchanged, while each drug string is deserialized into one
        /// Zdravilo before the typed filtered method merges and validates them.
        /// </summary>
        public string AnalizaInterakcijZdravilInUcinkovin2FilteredXML(int tipInterakcije, int stopnjaMonografije,
           int resnost, int ravenDokumentacije, int obravnava, int nastop, string[] dosedanjaZdravila, string[] novaZdravila)
        {
            try
            {
                if (dosedanjaZdravila == null || dosedanjaZdravila.Length == 0)
                {
                    throw new SplosnaIzjema("Seznam zdravil za preverjanje interakcij ni podan.");
                }

                Zdravilo[] ds = dosedanjaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();

                Zdravilo[] ns = null;
                if (novaZdravila != null)
                {
                    ns = novaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();
                }

                // A null typed response skips serialization and falls through to return null after
                // the try block.
                AnalizaInterakcijOdgovor odg = AnalizaInterakcijZdravilInUcinkovin2Filtered(tipInterakcije, stopnjaMonografije, resnost, ravenDokumentacije, obravnava, nastop, ds, ns);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<AnalizaInterakcijOdgovor>(odg);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }

            return null;
        }
        public string InterpretacijaInterakcijZdravilInUcinkovinFilteredXML(int tipInterakcije, int stopnjaMonografije, int resnost,
            int ravenDokumentacije, int obravnava, int nastop, string[] zdravila)
        {
            return InterpretacijaInterakcijZdravilInUcinkovin2FilteredXML(tipInterakcije, stopnjaMonografije, resnost,
                ravenDokumentacije, obravnava, nastop, zdravila, null);
        }

        /// <summary>
        /// Uses the same empty-list check, per-string deserialization and exception wrapping as the
        /// other interaction XML methods, and returns null for a null typed response.
        /// </summary>
        public string InterpretacijaInterakcijZdravilInUcinkovin2FilteredXML(int tipInterakcije, int stopnjaMonografije, int resnost,
            int ravenDokumentacije, int obravnava, int nastop, string[] dosedanjaZdravila, string[] novaZdravila)
        {
            try
            {
                if (dosedanjaZdravila == null || dosedanjaZdravila.Length == 0)
                {
                    throw new SplosnaIzjema("Seznam zdravil za preverjanje interakcij ni podan.");
                }

                Zdravilo[] ds = dosedanjaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();

                Zdravilo[] ns = null;
                if (novaZdravila != null)
                {
                    ns = novaZdravila.Select(SerializationHelper.Deserialize<Zdravilo>).ToArray();
                }

                InterpretacijaInterakcijOdgovor odg = InterpretacijaInterakcijZdravilInUcinkovin2Filtered(tipInterakcije, stopnjaMonografije,
                    resnost, ravenDokumentacije, obravnava, nastop, ds, ns);
                if (odg != null)
                {
                    return SerializationHelper.Serialize<InterpretacijaInterakcijOdgovor>(odg);
                }

                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw new SplosnaIzjema(ex.Message);
            }
        }

    }
}
