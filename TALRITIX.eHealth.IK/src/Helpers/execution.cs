/*
 * Runs a web-service operation inside one wrapper that turns either its result or any exception
 * into a response object whose type the caller picks, setting an overall status and a list of
 * messages. ExecuteAndHandleErrors creates the response, runs an optional precondition and then
 * the action, passes the result to a completion callback, and finally merges in warnings carried
 * by a CDAWrapper result. Each exception family is mapped to its own status and message. SOAP
 * faults are first parsed for structured warnings by ExtractSoapFault; if none are found, a
 * leading code is taken from the fault message by GetCOSExceptionCode and translated by
 * ConvertCOSExceptionCodeToIKCode and GetCOSExceptionMessage. The only state is static: a logger
 * and a shared stopwatch.
 */
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Web.Services.Protocols;
using System.Xml;
using Helper = TALRITIX.eHealth.IK.Helpers.ExtensionMethods;

namespace TALRITIX.eHealth.IK.Helpers
{
    internal class Execution
    {
        #region Fields and constructor
        private static readonly log4net.ILog Log;
        /// <summary>
        /// Public and static, so every caller in the process shares this one instance. It is
        /// created stopped, and this class never starts or reads it.
        /// </summary>
        public static readonly Stopwatch ConnectionStopwatch;

        /// <summary>
        /// The static constructor runs once, before any member is used, so Log is ready before the
        /// first operation tries to write to it.
        /// </summary>
        static Execution()
        {
            Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            ConnectionStopwatch = new Stopwatch();
        }
        #endregion

        #region IK functions

        /// <summary>
        /// Executes an IK operation and extracts/dispatches all thrown exceptions.
        /// </summary>
        /// <param name="onComplete">Function that accepts the result of the operation. Usually implements return statement.</param>
        internal static TOdgovor ExecuteAndHandleErrors<TOdgovor>(Func<object> akcija, Action<object, TOdgovor> onComplete, Action preCondition = null) where TOdgovor : Odgovor
        {
            var odgovor = Activator.CreateInstance(typeof(TOdgovor)) as TOdgovor;
            try
            {
                if (odgovor == null)
                {
                    throw new ArgumentException("Napačen tip izhodnega parametra (odgovor) za izvedbo operacije.");
                }
                if (preCondition != null)
                {
                    // The precondition runs inside the try block. An exception it throws is mapped
                    // like any exception from the action, and in that case the action itself never
                    // runs.
                    preCondition();
                }
                var actionResult = akcija();
                // Byte-array results are left out of the debug log, so binary payloads are not
                // dumped as text.
                if (actionResult != null && actionResult.GetType() != typeof(byte[]))
                {
                    Log.Debug(actionResult); ;
                }
                // Status is set to OK before onComplete runs. If the callback throws, the general
                // Exception handler overwrites it with Napaka, so the response never reports OK
                // after a failure.
                odgovor.Status = S11StatusOperacije.OK;
                onComplete(actionResult, odgovor);
                // This runs after onComplete, so warnings from a CDAWrapper can downgrade the OK
                // status to Opozorilo or Napaka. They are appended after any messages the callback
                // already placed in SeznamSporocil.
                AddErrorsAndWarnings(actionResult, odgovor);
            }
            catch (KomunikacijskaIzjema ex)
            {
                odgovor.Status = S11StatusOperacije.Napaka;
                odgovor.SeznamSporocil = new[] { new Sporocilo { Status = S11StatusOperacije.Napaka, Opis = ex.Message, Id = ex.EntityId } };
                ex.LogExceptionDetails(Log);
            }
            catch (ENarocanjeIzjema ex)
            {
                odgovor.Status = ex.IsWarning ? S11StatusOperacije.Opozorilo : S11StatusOperacije.Napaka;
                odgovor.SeznamSporocil = new[] { new Sporocilo { Status = odgovor.Status, Opis = ex.Message, Id = ex.EntityId, Sifra = ex.Code } };
                ex.LogExceptionDetails(Log);
            }
            catch (InterakcijskaIzjema ex)
            {
                odgovor.Status = ex.Opozorilo ? S11StatusOperacije.Opozorilo : S11StatusOperacije.Napaka;
                odgovor.SeznamSporocil = new[] { new Sporocilo { Status = (ex.Opozorilo ? S11StatusOperacije.Opozorilo : S11StatusOperacije.Napaka), Opis = ex.Message, Id = ex.EntityId, Sifra = ex.Code } };
                // The warning flag is also passed to the logging helper, unlike the other
                // branches, which call it with only the logger.
                ex.LogExceptionDetails(Log, ex.Opozorilo);
            }
            catch (EReceptiIzjema ex)
            {
                // A structured list takes precedence only if it holds at least one W or E entry.
                // Otherwise the exception's own message, code and IsWarning flag are used.
                if (ex.Warnings != null && ex.Warnings.Any(w => w.faulttype == WarningTypeFaulttype.W || w.faulttype == WarningTypeFaulttype.E))
                {
                    // Status is not set here. The helper sets it, because the check above
                    // guarantees that at least one W or E entry is present.
                    AddErrorsAndWarnings(ex.Warnings, odgovor);
                }
                else
                {
                    odgovor.Status = ex.IsWarning ? S11StatusOperacije.Opozorilo : S11StatusOperacije.Napaka;
                    odgovor.SeznamSporocil = new[] { new Sporocilo { Status = odgovor.Status, Opis = ex.Message, Id = ex.EntityId, Sifra = ex.Code } };
                }
                ex.LogExceptionDetails(Log);
            }
            catch (VlogaIzjema ex)
            {
                // A signature cancelled by the user is reported as a warning and not as a failure.
                // Every other code becomes Napaka.
                odgovor.Status = (ex.Code == "SignatureCanceled") ? S11StatusOperacije.Opozorilo : S11StatusOperacije.Napaka;
                odgovor.SeznamSporocil = new[] { new Sporocilo { Status = odgovor.Status, Opis = ex.Message, Id = ex.EntityId, Sifra = ex.Code } };
                ex.LogExceptionDetails(Log);
            }
            catch (SplosnaIzjema ex)
            {
                odgovor.Status = (ex.Code == "SignatureCanceled") ? S11StatusOperacije.Opozorilo : S11StatusOperacije.Napaka;
                odgovor.SeznamSporocil = new[] { new Sporocilo { Status = odgovor.Status, Opis = ex.Message, Id = ex.EntityId, Sifra = ex.Code } };
                ex.LogExceptionDetails(Log);
            }
            catch (SoapException ex)
            {
                if (odgovor != null)
                {
                    // ExtractSoapFault returns null on a parse failure and an empty list when no
                    // Warning elements match. Both cases fall through to the generic message
                    // below.
                    var warnings = ExtractSoapFault(ex.Detail);
                    if (warnings != null && warnings.Count > 0)
                    {
                        // One E entry is enough to make the whole response Napaka. A list that
                        // holds only W entries, or other fault types, yields Opozorilo.
                        odgovor.Status = warnings.Any(w => w.faulttype == WarningTypeFaulttype.E) ? S11StatusOperacije.Napaka : S11StatusOperacije.Opozorilo;
                        odgovor.SeznamSporocil = warnings.Select(w => new Sporocilo
                        {
                            Status = w.faulttype == WarningTypeFaulttype.E ? S11StatusOperacije.Napaka : S11StatusOperacije.Opozorilo,
                            Opis = w.faultstring,
                            Sifra = MapServerFaultCode(w.faultcode),
                            Id = w.medicineid != null ? w.medicineid.ToString() : null
                        }).ToArray();
                    }
                    else
                    {
                        odgovor.Status = S11StatusOperacije.Napaka;

                        // For example, the message "2001 - Required field is empty" gives the code
                        // "2001", which maps to "COS_RequiredFieldEmpty". A message without a
                        // hyphen gives null, so the second, code-less message text is used.
                        var cosErrorCode = ConvertCOSExceptionCodeToIKCode(GetCOSExceptionCode(ex));
                        string errorMsg;
                        // When a code was found, the fault detail text is preferred if it is
                        // non-empty. Otherwise the text from GetCOSExceptionMessage is used, which
                        // is empty for codes it does not list, such as "0008".
                        if (!string.IsNullOrEmpty(cosErrorCode))
                            errorMsg = "Notranja napaka strežnika" + (ex.Detail != null && !string.IsNullOrEmpty(ex.Detail.InnerText) ? $" ({ex.Detail.InnerText})" : $" - {GetCOSExceptionMessage(ex)}") + " Preverite dnevnik napak.";
                        else
                            errorMsg = "Notranja napaka strežnika" + (ex.Detail != null ? $" (SOAP exception: {ex.Detail.InnerText})" : string.Empty) + ". Preverite dnevnik napak.";

                        odgovor.SeznamSporocil = new[]
                        {
                            new Sporocilo
                            {
                                Status = S11StatusOperacije.Napaka,
                                Sifra = cosErrorCode,
                                Opis = errorMsg,
                                SeznamPodrobnostiNapake = ex.GetExceptionDetailsList().ToArray()
                            }
                        };
                    }
                }
                ex.LogExceptionDetails(Log);
            }
            catch (Exception ex)
            {
                if (odgovor != null)
                {
                    odgovor.Status = S11StatusOperacije.Napaka;
                    odgovor.SeznamSporocil = new[]
                    {
                        new Sporocilo
                        {
                            Status = S11StatusOperacije.Napaka,
                            Opis = $"Notranja napaka IK ({ex.Message}). Preverite dnevnik napak.",
                            SeznamPodrobnostiNapake = ex.GetExceptionDetailsList().ToArray()
                        }
                    };
                }
                ex.LogExceptionDetails(Log);
            }
            return odgovor;
        }

        /// <summary>
        /// Detailed description can be found in an attachment "Načrt obnovitvenih mehanizmov".
        /// </summary>
        internal static string GetCOSExceptionMessage(SoapException ex)
        {
            // The code is taken from the message again, so this method can be called with only the
            // exception.
            var errorCode = GetCOSExceptionCode(ex);
            if (errorCode != null)
            {
                switch (errorCode)
                {
                    case "0":
                        return "Neznana napaka na strežniku";
                    case "1":
                        return "Komunikacijska napaka na strežniku.";
                    case "1001":
                        return "XML zahteva na strežnik ni pravilno oblikovana.";
                    case "1002":
                        return "Storitev na strežniku ni na voljo.";
                    case "2":
                        return "Napaka pri validaciji podatkov.";
                    case "2001":
                        return "Zahtevano polje je prazno.";
                    case "2002":
                        return "Oblika vhodnega podatka je napačna.";
                    case "3":
                        return "Napaka, povezana z omejitvijo izbrane zdravstvene storitve.";
                    case "3001":
                        return "Zdravstvena storitev se izvaja samo na pacientih določenega spola.";
                    case "3002":
                        return "Zdravstvena storitev se izvaja samo za določene diagnoze.";
                    case "3003":
                        return "Pacient je premlad ali prestar za izbrano zdravstveno storitev.";
                    default:
                        break;
                }
            }
            // Unknown codes and a missing code both give an empty string and not null, so callers
            // can concatenate the result directly.
            return string.Empty;
        }

        /// <summary>
        /// Detailed description can be found in an attachment "Načrt obnovitvenih mehanizmov".
        /// </summary>
        internal static string GetCOSExceptionCode(SoapException ex)
        {
            // The code is everything before the first hyphen, with trailing spaces removed. For
            // example, "3003 - Patient too young" gives "3003". Any text before a hyphen is
            // returned, even if it is not numeric.
            if (!string.IsNullOrEmpty(ex.Message))
            {
                var messageParts = ex.Message.Split(new[] { '-' });
                // A message with no hyphen splits into one part, so no code is assumed and null is
                // returned.
                if (messageParts.Length > 1)
                {
                    return messageParts[0].TrimEnd(' ');
                }
            }
            return null;
        }

        /// <summary>
        /// Maps COS exception code to IK exception code.
        /// 
        /// Returning null will lead to direct error message exposing of internal server SOAP exception (for ex. "[COS_RequiredFieldEmpty] Required field is empty").
        /// Otherwise, a custom error message based on mapped IK code shall be used (preferrably defined with GetCOSExceptionMessage).
        /// </summary>
        internal static string ConvertCOSExceptionCodeToIKCode(string cosCode)
        {
            // Null and empty input give null. That tells ExecuteAndHandleErrors that no code was
            // present, so it uses its code-less message text.
            if (!string.IsNullOrEmpty(cosCode))
            {
                switch (cosCode)
                {
                    // SYSTEM ERRORS
                    case "0":
                        return "COS_GeneralError";
                    case "0008":
                        return "COS_PermissionError";

                    // COMMUNICATION ERRORS
                    case "1":
                        return "COS_CommunicationError";
                    case "1001":
                        return "COS_XMLSchemaError";
                    case "1002":
                        return "COS_CommunicationServiceNotAvailable";
                    case "1003":
                        return "COS_IHCommunicationServiceNotAvailable";

                    // MISC. DATA VALIDATION ERRORS
                    case "2":
                        return "COS_DataValidationError";
                    case "2001":
                        return "COS_RequiredFieldEmpty";
                    case "2002":
                        return "COS_DataFormatError";

                    // MEDICAL DATA VALIDATION ERRORS
                    case "3":
                        return "COS_MedicalDataValidationError";
                    case "3001":
                        return "COS_GenderRestriction";
                    case "3002":
                        return "COS_DiagnosisRestriction";
                    case "3003":
                        return "COS_AgeRestriction";
                    case "3004":
                        return "COS_EOrderingNotAllowed";
                    case "3005":
                        return "COS_EOrderingUrgencyCodeNotAllowed";
                    case "3006":
                        return "COS_MedicalProcedureNotActive";
                    case "3007":
                        return "COS_InvalidReferralStatus";
                    case "3008":
                        return "COS_InvalidAppointmentStatus";
                    case "3009":
                        return "COS_InvalidAppointmentMedicalFacility";
                    case "3010":
                        return "COS_EOrderingAfterFirstRealisationNotAllowed";

                    default:
                        break;
                }
                // Unlisted codes are passed through unchanged rather than dropped. Any non-empty
                // input therefore gives a non-empty result.
                return cosCode;
            }
            return null;
        }

        internal static string MapServerFaultCode(string faultCode)
        {
            // Only two server codes are renamed. Every other value, null included, is returned as
            // is.
            switch (faultCode)
            {
                case "DATA_27":
                    return "DocumentAlreadyRevoked";
                case "DATA_22":
                    return "RevokeNotAllowed";
                default:
                    return faultCode;
            }
        }

        /// <summary>
        /// Extracts warnings and errors from the result and adds them to the response.
        /// </summary>
        private static void AddErrorsAndWarnings(object actionResult, Odgovor odgovor)
        {
            // Only CDAWrapper results carry warnings, so results of any other type, and null,
            // leave the response unchanged.
            if (actionResult is CDAWrapper)
            {
                AddErrorsAndWarnings((actionResult as CDAWrapper).warning, odgovor);
            }
        }

        /// <summary>
        /// Adds the array of warnings and errors to the "Odgovor" object.
        /// </summary>
        private static void AddErrorsAndWarnings(WarningType[] warnings, Odgovor odgovor)
        {
            if (warnings != null)
            {
                // Entries whose fault type is neither W nor E are ignored. If there are only such
                // entries, both the status and the message list stay as they were.
                if (warnings.Any(w => w.faulttype == WarningTypeFaulttype.W || w.faulttype == WarningTypeFaulttype.E))
                {
                    odgovor.Status = warnings.Any(warning => warning.faulttype == WarningTypeFaulttype.E) ? S11StatusOperacije.Napaka : S11StatusOperacije.Opozorilo;
                    // The existing messages are copied and kept, so this method appends to what
                    // onComplete or an earlier handler set instead of replacing it.
                    var messageList = odgovor.SeznamSporocil.ToList();
                    // Errors are added before warnings, whatever their order in the source array.
                    // For example, the input W, E, W gives E, W, W.
                    foreach (var error in warnings.Where(warning => warning.faulttype == WarningTypeFaulttype.E))
                    {
                        messageList.Add(new Sporocilo
                        {
                            Id = error.medicineid != null ? error.medicineid.ToString() : null,
                            Opis = error.faultstring,
                            Sifra = error.faultcode,
                            Status = S11StatusOperacije.Napaka
                        });
                    }
                    foreach (var warning in warnings.Where(warning => warning.faulttype == WarningTypeFaulttype.W))
                    {
                        messageList.Add(new Sporocilo
                        {
                            Id = warning.medicineid != null ? warning.medicineid.ToString() : null,
                            Opis = warning.faultstring,
                            Sifra = warning.faultcode,
                            Status = S11StatusOperacije.Opozorilo
                        });
                    }
                    odgovor.SeznamSporocil = messageList.ToArray();
                }
            }
        }

        /// <summary>
        /// Extracts a list of possible errors and warnings from the COS SoapFault "Detail" element.
        /// </summary>
        internal static List<WarningType> ExtractSoapFault(XmlNode faultDetailNode)
        {
            var errors = new List<WarningType>();
            try
            {
                // The prefix "f" is bound to the service namespace so the XPath queries below
                // match namespaced elements.
                var nsmgr = new XmlNamespaceManager(faultDetailNode.OwnerDocument.NameTable);
                nsmgr.AddNamespace("f", "http://www.mz.gov.si/eprescription");
                // The leading slash makes the path start at the root of the owner document and not
                // at the detail node. It therefore matches only when that document's root element
                // is fault.
                var nodes = faultDetailNode.SelectNodes("/f:fault/f:Warning", nsmgr);
                if (nodes != null)
                {
                    foreach (var item in nodes)
                    {
                        var node = item as XmlNode;
                        if (node != null)
                        {
                            // faultcode and faulttype are required. If either is missing, the call
                            // on a null node throws, and the catch below turns that into a null
                            // result for the whole list.
                            var faultcode = node.SelectSingleNode("f:faultcode", nsmgr).InnerText;
                            // Enum.Parse throws on a value that is not a WarningTypeFaulttype
                            // name. One bad entry therefore discards every entry already
                            // collected.
                            var faulttype = (WarningTypeFaulttype)Enum.Parse(typeof(WarningTypeFaulttype), node.SelectSingleNode("f:faulttype", nsmgr).InnerText);
                            // faultstring and medicineid are optional, and each becomes null when
                            // its element is absent.
                            var faultString = node.SelectSingleNode("f:faultstring", nsmgr)?.InnerText;
                            var medicineId = node.SelectSingleNode("f:medicineid", nsmgr)?.InnerText;
                            errors.Add(new WarningType
                            {
                                faultcode = faultcode,
                                faultstring = faultString,
                                faulttype = faulttype,
                                medicineid = medicineId
                            });
                        }
                    }
                }
                return errors;
            } catch (Exception)
            {
                // ignored parsing exception
                return null;
            }
        }
        #endregion
    }
}
