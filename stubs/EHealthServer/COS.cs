// Stand-in for the eOrdering/eReferral central service COSWebServicePublic.asmx (SOAP 1.1, namespace http://tempuri.org/).
// Free slots and pre-reservations come from data/cos.xml (procedures, facilities, their slot times); appointments,
// referral documents with their signatures, visits, usage, admission and validity, attachments and cross-border slots
// live in memory. Each operation reads the XML text of one COS message and answers with another. Errors answer as the
// service does: a SOAP fault "code - text" for a request it cannot take, IsSuccessful false with ErrorCode otherwise.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace EHealthServer
{
    public static partial class Services
    {
        static partial void RegisterCOS(StandIn server) => server.Route("/COSWebServicePublic.asmx", new Cos().Handle);
    }

    /// <summary>A request the service refuses: answered as a SOAP fault "code - text".</summary>
    class CosFault : Exception
    {
        public readonly string Code;
        public CosFault(string code, string message) : base(message) { Code = code; }
    }

    /// <summary>An operation that fails on the data: answered with IsSuccessful false and ErrorCode.</summary>
    class CosFailure : CosFault
    {
        public CosFailure(string code, string message) : base(code, message) { }
    }

    class Cos
    {
        static readonly XNamespace Ns = "http://tempuri.org/";
        static readonly XNamespace R = "http://schemas.oceanehr.com/templates";
        static readonly XNamespace OE = "http://schemas.openehr.org/v1";
        const string Izdana = "1", Vpisana = "2", VUporabi = "3", Izkoriscena = "4", Preklicana = "6", Nedokoncana = "7";

        class Appointment
        {
            public string Id, Hos, Facility, Procedure, Referral, Urgency, ResponseCode, Notes, Site;
            public DateTime When;
            public XElement Patient;
            public bool Cancelled, Visit;
        }

        class Referral
        {
            public string Id, Status = Nedokoncana, StatusBeforeUse, Document, Xds, Signature, Pending, PendingXds, PendingStatus;
            public string LatestProcedure, Appointment, AdmissionFacility;
            public DateTime Created = DateTime.Now;
            public DateTime? ValidFrom, ValidTo, EarliestControl;
            public readonly List<XElement> Attachments = new List<XElement>();
        }

        private readonly XElement data = XElement.Load(Path.Combine(StandIn.DataFolder, "cos.xml"));
        private readonly Dictionary<string, Appointment> appointments = new Dictionary<string, Appointment>();
        private readonly Dictionary<string, Appointment> holds = new Dictionary<string, Appointment>();
        private readonly Dictionary<string, Referral> referrals = new Dictionary<string, Referral>();
        private readonly Dictionary<string, XElement> crossBorderSlots = new Dictionary<string, XElement>();
        private int sequence = 1000;

        public Response Handle(Request request)
        {
            var operation = request.SoapOperation;
            if (operation == null) return Soap.Fault("Client", "1001 - Zahteva ni sporočilo SOAP.");
            var name = operation.Name.LocalName;
            var message = Parameter(operation, "request");
            XElement body;
            try { body = message == null ? null : XElement.Parse(message); }
            catch (XmlException e) { return Soap.Fault("Client", "1001 - XML zahteva ni pravilno oblikovana: " + e.Message); }
            var v2 = body != null && body.Name.LocalName.EndsWith("V2Request");
            string referralXml = null;
            XElement result;
            lock (this)
            {
                try
                {
                    result = Call(name, body, operation, request, ref referralXml);
                }
                catch (CosFailure f) when (!NoOutcome.Contains(name))
                {
                    result = new XElement(ResponseName(name, v2), new XElement("IsSuccessful", false),
                        new XElement("FailureReason", f.Message), new XElement("ErrorCode", f.Code));
                }
                catch (CosFault f)
                {
                    return Soap.Fault("Client", f.Code + " - " + f.Message);
                }
            }
            return Soap.Reply(new XElement(Ns + name + "Response", new XElement(Ns + name + "Result", result.ToString(SaveOptions.DisableFormatting)),
                referralXml == null ? null : new XElement(Ns + "referralXml", referralXml)));
        }

        /// <summary>Operations whose answer has no IsSuccessful: every error of theirs is a fault.</summary>
        private static readonly string[] NoOutcome = { "GetFreeSlotForProcedure", "GetPrereservationForProcedure", "BookReservation", "CancelReservation" };

        private static string ResponseName(string operation, bool v2)
        {
            switch (operation)
            {
                case "PatientAdmittedForReferral": return "ReferralAdmissionResponse";
                case "CancelAdmissionForReferral": return "CancelAdmissionResponse";
                case "UpdateReferralWithSign": return "UpdateReferralResponse";
                case "CancelReferralWithSign": return "CancelReferralResponse";
                default: return operation + (v2 ? "V2" : "") + "Response";
            }
        }

        private XElement Call(string name, XElement m, XElement operation, Request request, ref string referralXml)
        {
            switch (name)
            {
                case "GetFreeSlotForProcedure": return FreeSlots(m);
                case "GetPrereservationForProcedure": return Prereservation(m);
                case "BookReservation": return Book(m);
                case "CancelReservation": return CancelReservation(m);
                case "AppointmentRescheduled": return Reschedule(m);
                case "GetAppointment": return Ok("GetAppointmentResponse", AppointmentSummary("Appointment", FindAppointment(Required(m, "AppointmentUniqueIdentifier"))));
                case "GetAppointmentsForPatient": return AppointmentsForPatient(m);
                case "AppointmentCreatedForReferral": return Visit(m);
                case "CancelAppointmentForReferral": return CancelVisit(m);
                case "ReferralUsed": return Used(m);
                case "CancelReferralUsage": return CancelUsage(m);
                case "PatientAdmittedForReferral": return Admitted(m);
                case "CancelAdmissionForReferral": return CancelAdmission(m);
                case "UpdateReferralValidity": return Validity(m);
                case "CreateReferral": return CreateReferral(Parameter(operation, "referral"), ref referralXml);
                case "UpdateReferral":
                case "UpdateReferralWithSign": return UpdateReferral(Parameter(operation, "referral"), ref referralXml);
                case "CancelReferral": return CancelReferral(m, false, ref referralXml);
                case "CancelReferralWithSign": return CancelReferral(m, true, ref referralXml);
                case "SignDocument": return Sign(m, Convert.FromBase64String(Parameter(operation, "signedDocument") ?? ""));
                case "GetReferral": return GetReferral(m, request, ref referralXml);
                case "GetReferralList": return ReferralList(m);
                case "GetReferralPdf": return ReferralPdf(m);
                case "GetGuidelineForProcedure": return Guideline(m);
                case "CreateReferralAttachment": return AddAttachment(m, FindReferral(m), Text(m, "DocumentTitle"), Text(m, "MetadataClassCode"), Text(m, "MetadataTypeCode"), Text(m, "CreationDateTime"), Text(m, "AttachmentContent"));
                case "UpdateReferralAttachment": return UpdateAttachment(m);
                case "DeleteReferralAttachment": return DeleteAttachment(m);
                case "GetReferralAttachment": return GetAttachment(m);
                case "GetReferralAttachmentList": return Ok("GetReferralAttachmentListResponse", new XElement("Attachments",
                    FindReferral(m).Attachments.Select(a => new XElement("ReferralAttachment", a.Elements().Where(e => e.Name != "Content")))));
                case "SubmitCrossborderSlot": return CrossBorderSlot(m);
                default: throw new CosFault("1002", "Operacija " + name + " ni na voljo.");
            }
        }

        #region Free slots, pre-reservation, booking

        private XElement FreeSlots(XElement m)
        {
            var procedure = Procedure(Required(m, "MedicalProcedureCode"));
            var region = Text(m, "RegionCode");
            return new XElement("ArrayOfFreeSlotForProcedureResponse",
                from facility in data.Elements("facility")
                let offer = Offer(facility, (string)procedure.Attribute("code"))
                where offer != null && (region == null || (string)facility.Attribute("region") == region)
                let first = Slots(facility, offer, DateTime.Now).Cast<DateTime?>().FirstOrDefault()
                select new XElement("FreeSlotForProcedureResponse",
                    new XElement("MedicalFacilityId", (string)facility.Attribute("id")),
                    new XElement("MedicalFacilityCode", (string)facility.Attribute("code")),
                    new XElement("MedicalFacilityName", (string)facility.Attribute("name")),
                    new XElement("MedicalFacilityAddress", Address(facility)),
                    new XElement("OfficeWebAddress", (string)facility.Attribute("web")),
                    new XElement("OfficeBussinessHours", (string)facility.Attribute("hours")),
                    new XElement("OfficeEMail", (string)facility.Attribute("email")),
                    new XElement("OfficeFax", (string)facility.Attribute("fax")),
                    new XElement("OfficeCity", (string)facility.Attribute("city")),
                    new XElement("OfficeAddress", (string)facility.Attribute("street")),
                    new XElement("OfficePhone", (string)facility.Attribute("phone")),
                    new XElement("OfficePostalCode", (string)facility.Attribute("postalCode")),
                    new XElement("FirstSlotDate", first ?? DateTime.Today),
                    new XElement("BlockSlotDate", (first ?? DateTime.Today).Date),
                    new XElement("MedicalProcedureName", (string)procedure.Attribute("name")),
                    new XElement("MedicalProcedureCode", (string)procedure.Attribute("code")),
                    new XElement("UrgencyTypeCode", Text(m, "UrgencyTypeCode") ?? "3"),
                    new XElement("AdditionalNotes", (string)facility.Attribute("notes")),
                    new XElement("RegionCode", (string)facility.Attribute("region")),
                    new XElement("ResponseCode", first == null ? "04" : "01")));
        }

        private XElement Prereservation(XElement m)
        {
            var procedure = Procedure(Required(m, "MedicalProcedureCode"));
            var facility = Facility(Required(m, "MedicalFacilityCode"));
            CheckSex(procedure, Text(m, "PatientSex"));
            var offer = Offer(facility, (string)procedure.Attribute("code"));
            var start = Date(Required(m, "StartDate")).Date;
            var time = Text(m, "Time") == null ? (TimeSpan?)null : TimeSpan.Parse(Text(m, "Time"), CultureInfo.InvariantCulture);
            var before = Text(m, "BeforeAfterTime") == "false";
            var slots = offer == null ? new DateTime[0]
                : Slots(facility, offer, start).Where(s => time == null || (before ? s.TimeOfDay < time : s.TimeOfDay >= time)).Take(3).ToArray();
            var result = new XElement("ArrayOfPrereservationResponse");
            foreach (var slot in slots)
            {
                var hos = "HOS" + (++sequence);
                holds[hos] = new Appointment { Hos = hos, Facility = (string)facility.Attribute("code"), Procedure = (string)procedure.Attribute("code"), When = slot };
                result.Add(Prereserved(slot, hos, procedure, facility, m, "01"));
            }
            if (slots.Length == 0)
            {
                result.Add(Prereserved(start, null, procedure, facility, m, offer == null ? "03" : "04"));
            }
            return result;
        }

        private static XElement Prereserved(DateTime when, string hos, XElement procedure, XElement facility, XElement m, string responseCode) =>
            new XElement("PrereservationResponse", new XElement("DateTime", when), new XElement("HOSIdentifier", hos),
                new XElement("MedicalProcedureCode", (string)procedure.Attribute("code")), new XElement("Name", (string)procedure.Attribute("name")),
                new XElement("MedicalFacilityCode", (string)facility.Attribute("code")), new XElement("UrgencyTypeCode", Text(m, "UrgencyTypeCode") ?? "3"),
                new XElement("Description", (string)facility.Attribute("site")), new XElement("ResponseCode", responseCode));

        private XElement Book(XElement m)
        {
            var facility = Facility(Required(m, "MedicalFacilityCode"));
            var procedure = Procedure(Required(m, "MedicalProcedureCode"));
            Required(m, "PatientInsuranceIdentifier");
            CheckSex(procedure, Text(m, "PatientSex"));
            var referral = Text(m, "ReferralUniqueIdentifier") == null ? null : FindReferral(m);
            var hos = Text(m, "HOSIdentifier");
            Appointment appointment;
            if (hos != null)
            {
                if (!holds.TryGetValue(hos, out appointment) || appointment.Facility != (string)facility.Attribute("code"))
                    throw new CosFault("3008", "Predrezervacija " + hos + " ne obstaja.");
                holds.Remove(hos);
            }
            else
            {
                var offer = Offer(facility, (string)procedure.Attribute("code")) ?? throw new CosFault("3009", "Izvajalec storitve ne izvaja.");
                var wanted = Text(m, "BookedDate") == null ? DateTime.Now : Date(Text(m, "BookedDate"));
                var slot = Slots(facility, offer, wanted).Cast<DateTime?>().FirstOrDefault() ?? throw new CosFault("3008", "Prostega termina ni.");
                appointment = new Appointment { Hos = "HOS" + (++sequence), Facility = (string)facility.Attribute("code"), Procedure = (string)procedure.Attribute("code"), When = slot };
            }
            appointment.Id = "T" + (++sequence);
            appointment.Patient = m;
            appointment.Referral = referral?.Id;
            appointment.Urgency = Text(m, "UrgencyTypeCode") ?? "3";
            appointment.ResponseCode = Text(m, "ResponseCode") ?? "01";
            appointment.Notes = (string)facility.Attribute("notes");
            appointment.Site = (string)facility.Attribute("site");
            appointments[appointment.Id] = appointment;
            if (referral != null) referral.Appointment = appointment.Id;
            return new XElement(m.Name.LocalName.Replace("Request", "Response"),
                new XElement("ApointmentUniqueIdentifier", appointment.Id), new XElement("HOSIdentifier", appointment.Hos),
                new XElement("MedicalFacilityCode", appointment.Facility), new XElement("MedicalFacilityNotes", appointment.Notes),
                new XElement("MedicalProcedureCode", appointment.Procedure), new XElement("SiteDescription", appointment.Site));
        }

        private XElement CancelReservation(XElement m)
        {
            appointments.TryGetValue(Required(m, "ApointmentUniqueIdentifier"), out var appointment);
            var cancelled = appointment != null && !appointment.Cancelled && !appointment.Visit;
            if (cancelled) Cancel(appointment);
            return new XElement("CancelReservationResponse", new XElement("CancellationStatus", cancelled ? "True" : "False"));
        }

        private XElement Reschedule(XElement m)
        {
            var appointment = FindAppointment(Required(m, "AppointmentUniqueIdentifier"));
            var date = Text(m, "NewAppointmentDate");
            if (date != null) appointment.When = Date(date);
            appointment.ResponseCode = Text(m, "ResponseCode") ?? appointment.ResponseCode;
            appointment.Urgency = Text(m, "UrgencyTypeCode") ?? appointment.Urgency;
            appointment.Notes = Text(m, "MedicalFacilityNotes") ?? appointment.Notes;
            appointment.Site = Text(m, "SiteDescription") ?? appointment.Site;
            return Ok(m.Name.LocalName.Replace("Request", "Response"));
        }

        private XElement AppointmentsForPatient(XElement m)
        {
            var patient = Required(m, "PatientInsuranceIdentifier");
            var procedure = Text(m, "MedicalProcedureCode");
            var admitted = Text(m, "FetchAdmittedAppointments") == "true";
            return Ok("GetAppointmentsForPatientResponse", new XElement("Appointments",
                from a in appointments.Values
                where !a.Cancelled && Text(a.Patient, "PatientInsuranceIdentifier") == patient && (procedure == null || a.Procedure == procedure)
                    && (admitted || !(a.Visit || (a.Referral != null && referrals[a.Referral].Status == Vpisana)))
                orderby a.When
                select AppointmentSummary("AppointmentSummary", a)));
        }

        private XElement AppointmentSummary(string name, Appointment a)
        {
            var facility = Facility(a.Facility);
            var p = a.Patient;
            return new XElement(name, new XElement("AppointmentDateTime", a.When), new XElement("AppointmentUniqueIdentifier", a.Id),
                new XElement("CityName", Text(p, "CityName")), new XElement("CityPostalCode", Text(p, "CityPostalCode")), new XElement("DistrictCode", Text(p, "DistrictCode")),
                new XElement("MedicalFacilityAddress", Address(facility)), new XElement("MedicalFacilityEMail", (string)facility.Attribute("email")),
                new XElement("MedicalFacilityFax", (string)facility.Attribute("fax")), new XElement("MedicalFacilityName", (string)facility.Attribute("name")),
                new XElement("MedicalFacilityNotes", a.Notes), new XElement("MedicalFacilityPhone", (string)facility.Attribute("phone")),
                new XElement("MedicalFacilityWebAddress", (string)facility.Attribute("web")), new XElement("MedicalProcedureName", (string)Procedure(a.Procedure).Attribute("name")),
                new XElement("PatientEmail", Text(p, "PatientEMail")), new XElement("PatientInsuranceIdentifier", Text(p, "PatientInsuranceIdentifier")),
                new XElement("PatientMobile", Text(p, "PatientMobile")), new XElement("PatientNameAndSurname", Text(p, "PatientName") + " " + Text(p, "PatientSurname")),
                new XElement("PatientPhone", Text(p, "PatientPhone")), new XElement("PatientUniqueIdentifier", Text(p, "PatientUniqueIdentifier")),
                new XElement("ReferralUniqueIdentifier", a.Referral), new XElement("ResponseCode", a.ResponseCode),
                new XElement("StreetName", Text(p, "StreetName")), new XElement("StreetNumber", Text(p, "StreetNumber")));
        }

        private Appointment FindAppointment(string id) =>
            appointments.TryGetValue(id, out var appointment) && !appointment.Cancelled ? appointment : throw new CosFailure("3008", "Termin " + id + " ne obstaja.");

        private void Cancel(Appointment appointment)
        {
            appointment.Cancelled = true;
            if (appointment.Referral != null && referrals[appointment.Referral].Appointment == appointment.Id) referrals[appointment.Referral].Appointment = null;
        }

        #endregion

        #region Visits, usage, admission, validity, cross-border slots

        private XElement Visit(XElement m)
        {
            var referral = FindReferral(m, Izdana, Vpisana, VUporabi);
            var facility = Facility(Required(m, "MedicalFacilityCode"));
            var appointment = new Appointment
            {
                Id = Required(m, "AppointmentUniqueIdentifier"), Hos = Text(m, "HOSIdentifier"), Facility = (string)facility.Attribute("code"),
                Procedure = (string)Procedure(Required(m, "MedicalProcedureCode")).Attribute("code"), Referral = referral.Id, Patient = m, Visit = true,
                When = Date(Required(m, "AppointmentDate")), Urgency = Text(m, "UrgencyTypeCode") ?? "3", ResponseCode = Text(m, "ResponseCode"),
                Notes = Text(m, "MedicalFacilityNotes"), Site = Text(m, "SiteDescription")
            };
            appointments[appointment.Id] = appointment;
            referral.Appointment = appointment.Id;
            return Ok(m.Name.LocalName.Replace("Request", "Response"));
        }

        private XElement CancelVisit(XElement m)
        {
            var referral = FindReferral(m);
            var appointment = FindAppointment(Required(m, "AppointmentUniqueIdentifier"));
            if (appointment.Referral != referral.Id) throw new CosFailure("3008", "Termin ni vezan na napotnico " + referral.Id + ".");
            Cancel(appointment);
            return Ok("CancelAppointmentForReferralResponse");
        }

        private XElement Used(XElement m)
        {
            var referral = FindReferral(m, Izdana, Vpisana, VUporabi);
            referral.StatusBeforeUse = referral.Status == VUporabi ? referral.StatusBeforeUse : referral.Status;
            referral.Status = Text(m, "ControlNotNeeded") == "false" || Text(m, "StartTreatment") == "true" ? VUporabi : Izkoriscena;
            referral.LatestProcedure = Required(m, "MedicalProcedureCode");
            referral.EarliestControl = Text(m, "EarliestControlDate") == null ? (DateTime?)null : Date(Text(m, "EarliestControlDate"));
            return Ok("ReferralUsedResponse");
        }

        private XElement CancelUsage(XElement m)
        {
            var referral = FindReferral(m, VUporabi, Izkoriscena);
            referral.Status = referral.StatusBeforeUse;
            referral.LatestProcedure = null;
            referral.EarliestControl = null;
            return Ok("CancelReferralUsageResponse");
        }

        private XElement Admitted(XElement m)
        {
            var referral = FindReferral(m, Izdana);
            Date(Required(m, "AdmissionDatetime"));
            Required(m, "AdmissionDocIdentifier");
            referral.AdmissionFacility = Required(m, "AdmissionOrgIdentifier");
            referral.Status = Vpisana;
            return Ok("ReferralAdmissionResponse");
        }

        private XElement CancelAdmission(XElement m)
        {
            var referral = FindReferral(m, Vpisana);
            referral.AdmissionFacility = null;
            referral.Status = Izdana;
            return Ok("CancelAdmissionResponse");
        }

        private XElement Validity(XElement m)
        {
            var referral = FindReferral(m, Izdana, Vpisana, VUporabi);
            CheckPatient(referral, m);
            var months = int.Parse(Required(m, "ReferralValidityDuration"), CultureInfo.InvariantCulture);
            if (months <= 0) throw new CosFault("2002", "Veljavnost napotnice mora biti pozitivna.");
            referral.ValidTo = referral.ValidFrom.Value.AddMonths(months);
            return Ok("UpdateReferralValidityResponse");
        }

        private XElement CrossBorderSlot(XElement m)
        {
            var id = Required(m, "AppointmentUniqueIdentifier");
            if (!m.Elements("MedicalProcedures").Elements().Any()) throw new CosFault("2001", "Zahtevano polje je prazno: MedicalProcedures.");
            var status = Required(m, "SlotStatus");
            if (status != "1" && !crossBorderSlots.ContainsKey(id)) throw new CosFailure("3008", "Čezmejni termin " + id + " ne obstaja.");
            if (status == "2") crossBorderSlots.Remove(id);
            else crossBorderSlots[id] = m;
            return Ok("SubmitCrossborderSlotResponse");
        }

        #endregion

        #region Referral documents

        private XElement CreateReferral(string document, ref string referralXml)
        {
            var root = ParseDocument(document);
            var patient = Leaf(root, "Personal_insurance", "insurance_number") ?? throw new CosFault("2001", "Zahtevano polje je prazno: številka zavarovanca.");
            Leaf(root, "Professional_demographics", "professional_identifier");
            var referral = new Referral { Id = (++sequence).ToString("0000000000", CultureInfo.InvariantCulture) };
            var details = root.Element(R + "context")?.Element(R + "Specific_details") ?? throw new CosFault("1001", "Dokumentu manjka r:context/r:Specific_details.");
            details.Elements(R + "referral_unique_identifier").Remove();
            details.AddFirst(new XElement(R + "referral_unique_identifier", new XElement(R + "value", new XElement(OE + "value", referral.Id))));
            referrals[referral.Id] = referral;
            referralXml = Pend(referral, root.ToString(SaveOptions.DisableFormatting), Izdana);
            return DocumentResponse("CreateReferralResponse", referral, new XElement("ReferralUniqueIdentifier", referral.Id), new XElement("ReferralStatusId", "Saved"));
        }

        private XElement UpdateReferral(string document, ref string referralXml)
        {
            var id = Leaf(ParseDocument(document), "context", "Specific_details", "referral_unique_identifier") ?? throw new CosFault("2001", "Zahtevano polje je prazno: identifikator napotnice.");
            var referral = FindReferral(id, Nedokoncana, Izdana);
            referralXml = Pend(referral, document, Izdana);
            return DocumentResponse("UpdateReferralResponse", referral);
        }

        private XElement CancelReferral(XElement m, bool withSign, ref string referralXml)
        {
            var referral = FindReferral(m, Nedokoncana, Izdana, Vpisana);
            if (!withSign)
            {
                referral.Status = Preklicana;
                return Ok("CancelReferralResponse");
            }
            var reason = int.TryParse(Text(m, "CancellationReasonCode"), out var code) && code > 0 ? code : 8;
            var root = XElement.Parse(referral.Document);
            root.Elements(R + "Reason_for_cancellation").Remove();
            root.Add(new XElement(R + "Reason_for_cancellation",
                Coded("reason", CancellationReasons[Math.Min(reason, 8) - 1], "at0.0." + (53 + Math.Min(reason, 8))),
                new XElement(R + "description", new XElement(R + "value", new XElement(OE + "value", Text(m, "CancellationReasonDescription"))))));
            referralXml = Pend(referral, root.ToString(SaveOptions.DisableFormatting), Preklicana);
            return DocumentResponse("CancelReferralResponse", referral);
        }

        private static readonly string[] CancellationReasons =
        {
            "eNapotnica izdelana z napačnimi podatki (napačen vnos)", "Storitev opravljena kot nujna", "Pacient opravil storitev pri zasebniku",
            "Pacient opravil storitev v tujini", "Pacient odpovedal storitev na lastno željo", "Storitev za pacienta ni več potrebna", "Smrt pacienta", "Ostalo"
        };

        /// <summary>Keeps the document as the version that waits for its signature.</summary>
        private string Pend(Referral referral, string document, string status)
        {
            referral.Pending = document;
            referral.PendingXds = Guid.NewGuid().ToString();
            referral.PendingStatus = status;
            return document;
        }

        private XElement Sign(XElement m, byte[] signature)
        {
            var xds = Required(m, "XdsDocumentHandleUniqueId");
            var referral = referrals.Values.FirstOrDefault(r => r.PendingXds == xds) ?? throw new CosFailure("3007", "Dokument " + xds + " ne čaka na podpis.");
            if (Required(m, "PatientKZZIdentifier") != Leaf(XElement.Parse(referral.Pending), "Personal_insurance", "insurance_number"))
                throw new CosFailure("2002", "Številka zavarovanca ne ustreza napotnici.");
            var error = Verify(Encoding.UTF8.GetString(signature), Encoding.UTF8.GetBytes(referral.Pending));
            if (error != null) throw new CosFailure("2", "Podpis ni veljaven: " + error);
            referral.Document = referral.Pending;
            referral.Xds = referral.PendingXds;
            referral.Signature = Encoding.UTF8.GetString(signature);
            referral.Status = referral.PendingStatus == Izdana && referral.Status != Nedokoncana ? referral.Status : referral.PendingStatus;
            referral.ValidFrom = referral.ValidFrom ?? DateTime.Today;
            referral.Pending = referral.PendingXds = referral.PendingStatus = null;
            return Ok("SignDocumentResponse");
        }

        private XElement GetReferral(XElement m, Request request, ref string referralXml)
        {
            var referral = FindReferral(m);
            var returnSignature = request.SoapHeader?.Descendants().FirstOrDefault(e => e.Name.LocalName == "ReturnSignature")?.Value == "true";
            var document = XElement.Parse(referral.Document ?? referral.Pending);
            if (returnSignature && referral.Signature != null) document.Add(XElement.Parse(referral.Signature));
            referralXml = referral.Document != null && !returnSignature ? referral.Document : document.ToString(SaveOptions.DisableFormatting);
            return Ok("GetReferralResponse", Validity(referral), new XElement("LatestMedicalProcedure", referral.LatestProcedure),
                new XElement("ReferralStatusCode", referral.Status));
        }

        private XElement ReferralList(XElement m)
        {
            var patient = Text(m, "PatientInsuranceIdentifier");
            var doctor = Text(m, "RequestorDocIdentifier");
            var dateFrom = Text(m, "DatetimeFrom");
            var dateTo = Text(m, "DatetimeTo");
            var statuses = m.Elements("Statuses").Elements().Select(s => s.Value).ToList();
            return Ok("GetReferralListResponse", new XElement("Referrals",
                from r in referrals.Values
                let document = XElement.Parse(r.Document ?? r.Pending)
                where (patient == null || Leaf(document, "Personal_insurance", "insurance_number") == patient)
                    && (doctor == null || Leaf(document, "Professional_demographics", "professional_identifier") == doctor)
                    && (dateFrom == null || r.Created >= Date(dateFrom)) && (dateTo == null || r.Created <= Date(dateTo))
                    && (statuses.Count == 0 || statuses.Contains(r.Status))
                let appointment = r.Appointment == null ? null : appointments[r.Appointment]
                select new XElement("ReferralSummary",
                    new XElement("ReferralCreationDatetime", r.Created), new XElement("ReferralUniqueIdentifier", r.Id),
                    new XElement("PatientUniqueIdentifier", Leaf(document, "Personal_demographics", "personal_identifier")),
                    new XElement("PatientInsuranceIdentifier", Leaf(document, "Personal_insurance", "insurance_number")),
                    new XElement("RequestorDocIdentifier", Leaf(document, "Professional_demographics", "professional_identifier")),
                    new XElement("RequestorDocName", Leaf(document, "Professional_demographics", "given_name")),
                    new XElement("RequestorDocSurname", Leaf(document, "Professional_demographics", "family_name")),
                    new XElement("ReferralStatusCode", r.Status), new XElement("AppointmentUniqueIdentifier", appointment?.Id),
                    appointment == null ? null : new XElement("AppointmentDatetime", appointment.When),
                    new XElement("MedicalDiagnosis", Leaf(document, "Referral_summary", "reason_for_referral")),
                    new XElement("MedicalProcedure", r.LatestProcedure ?? appointment?.Procedure), new XElement("LastAdmissionFacility", r.AdmissionFacility),
                    r.EarliestControl == null ? null : new XElement("EarliestControlDate", r.EarliestControl.Value), Validity(r),
                    new XElement("UrgencyTypeCode", appointment?.Urgency ?? "3"))));
        }

        private static object[] Validity(Referral r) => new object[]
        {
            r.ValidFrom == null ? null : new XElement("DateValidFrom", r.ValidFrom.Value),
            r.ValidTo == null ? null : new XElement("DateValidTo", r.ValidTo.Value)
        };

        private XElement ReferralPdf(XElement m)
        {
            var referral = FindReferral(m);
            CheckPatient(referral, m);
            var document = XElement.Parse(referral.Document ?? referral.Pending);
            using (var stream = new MemoryStream())
            {
                var pdf = new Document(PageSize.A4);
                PdfWriter.GetInstance(pdf, stream);
                pdf.Open();
                var font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, false);
                pdf.Add(new Paragraph("eNapotnica " + referral.Id, new Font(font, 16)));
                var lines = new[]
                {
                    "Pacient: " + Leaf(document, "Personal_demographics", "given_name") + " " + Leaf(document, "Personal_demographics", "family_name"),
                    "Številka zavarovanca: " + Leaf(document, "Personal_insurance", "insurance_number"),
                    "Napotni zdravnik: " + Leaf(document, "Professional_demographics", "given_name") + " " + Leaf(document, "Professional_demographics", "family_name")
                        + " (" + Leaf(document, "Professional_demographics", "professional_identifier") + ")",
                    "Organizacija: " + Leaf(document, "Professional_demographics", "organisation_name"),
                    "Razlog napotitve (MKB-10): " + Leaf(document, "Referral_summary", "reason_for_referral"),
                    "Izdana: " + referral.Created.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                    "Veljavnost: " + (referral.ValidTo == null ? "-" : referral.ValidTo.Value.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture)),
                    "Status: " + referral.Status + (referral.Signature == null ? " (ni podpisana)" : " (podpisana)")
                };
                foreach (var line in lines) pdf.Add(new Paragraph(line, new Font(font, 11)));
                pdf.Close();
                return Ok("GetReferralPdfResponse", new XElement("Referral", Convert.ToBase64String(stream.ToArray())), new XElement("ReferralUniqueIdentifier", referral.Id));
            }
        }

        private XElement Guideline(XElement m)
        {
            var code = Required(m, "MedicalProcedureCode");
            var procedure = data.Elements("procedure").FirstOrDefault(p => (string)p.Attribute("code") == code)
                ?? throw new CosFailure("3006", "Zdravstvena storitev " + code + " ne obstaja.");
            return Ok("GetGuidelineForProcedureResponse", new XElement("GuidelineId", (string)procedure.Attribute("guideline")),
                new XElement("GuidelineText", (string)procedure.Attribute("guidelineText")));
        }

        #endregion

        #region Attachments

        private XElement AddAttachment(XElement m, Referral referral, string title, string classCode, string typeCode, string created, string content)
        {
            if (string.IsNullOrEmpty(content)) throw new CosFault("2001", "Zahtevano polje je prazno: vsebina priloge.");
            var handle = new[] { "urn:uuid:" + Guid.NewGuid(), Guid.NewGuid().ToString(), "2.999.1" };
            referral.Attachments.Add(new XElement("Attachment", new XElement("CreationDateTime", created ?? XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local)),
                new XElement("ReferralUniqueIdentifier", referral.Id), new XElement("MetadataClassCode", classCode), new XElement("MetadataTypeCode", typeCode),
                new XElement("Title", title), new XElement("HandleId", handle[0]), new XElement("HandleUniqueId", handle[1]), new XElement("HandleRepositoryUniqueId", handle[2]),
                new XElement("Content", content)));
            return Ok(m.Name.LocalName.Replace("Request", "Response"), new XElement("XdsDocumentHandleId", handle[0]),
                new XElement("XdsDocumentHandleUniqueId", handle[1]), new XElement("XdsDocumentHandleRepositoryUniqueId", handle[2]));
        }

        private XElement FindAttachment(Referral referral, string uniqueId) =>
            referral.Attachments.FirstOrDefault(a => (string)a.Element("HandleUniqueId") == uniqueId)
                ?? throw new CosFailure("2", "Priloga " + uniqueId + " ne obstaja.");

        private XElement UpdateAttachment(XElement m)
        {
            var referral = FindReferral(m);
            var old = FindAttachment(referral, Required(m, "OldAttachmentHandleUniqueId"));
            var result = AddAttachment(m, referral, Text(m, "NewDocumentTitle"), Text(m, "NewMetadataClassCode"), Text(m, "NewMetadataTypeCode"),
                Text(m, "NewCreationDateTime"), Text(m, "NewAttachmentContent"));
            referral.Attachments.Remove(old);
            return result;
        }

        private XElement DeleteAttachment(XElement m)
        {
            var referral = FindReferral(m);
            referral.Attachments.Remove(FindAttachment(referral, Required(m, "AttachmentHandleUniqueId")));
            return Ok("DeleteReferralAttachmentResponse");
        }

        private XElement GetAttachment(XElement m)
        {
            var attachment = FindAttachment(FindReferral(m), Required(m, "HandleUniqueId"));
            var content = Convert.FromBase64String((string)attachment.Element("Content"));
            var type = content.Take(4).SequenceEqual(Encoding.ASCII.GetBytes("%PDF")) ? "application/pdf" : "application/octet-stream";
            return Ok("GetReferralAttachmentResponse", new XElement("Content", (string)attachment.Element("Content")),
                new XElement("Type", type), new XElement("Title", (string)attachment.Element("Title")));
        }

        #endregion

        #region Signature check

        /// <summary>
        /// Checks a detached XML signature (ds:Signature, XAdES or plain) over the referral document: every reference
        /// digest (the document for a reference outside the signature, the element with that Id for "#id", the document
        /// for each reference of a ds:Manifest) and the signature value over SignedInfo with the certificate in KeyInfo.
        /// Gives null when it holds, else the reason.
        /// </summary>
        private static string Verify(string signatureXml, byte[] document)
        {
            var signature = new XmlDocument { PreserveWhitespace = true };
            try { signature.LoadXml(signatureXml); }
            catch (XmlException) { return "podpis ni XML."; }
            var ns = new XmlNamespaceManager(signature.NameTable);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            var signedInfo = signature.SelectSingleNode("//ds:Signature/ds:SignedInfo", ns) as XmlElement;
            var certificate = signature.SelectSingleNode("//ds:Signature/ds:KeyInfo/ds:X509Data/ds:X509Certificate", ns);
            var value = signature.SelectSingleNode("//ds:Signature/ds:SignatureValue", ns);
            if (signedInfo == null || certificate == null || value == null) return "manjkajo SignedInfo, SignatureValue ali potrdilo.";
            foreach (XmlElement reference in signedInfo.SelectNodes("ds:Reference", ns))
            {
                var uri = reference.GetAttribute("URI");
                var transforms = reference.SelectNodes("ds:Transforms/ds:Transform/@Algorithm", ns).Cast<XmlNode>().Select(a => a.Value).ToList();
                var c14n = transforms.FirstOrDefault(t => t.Contains("c14n"));
                byte[] data;
                if (uri.StartsWith("#"))
                {
                    var target = signature.SelectSingleNode("//*[@Id='" + uri.Substring(1) + "' or @ID='" + uri.Substring(1) + "']") as XmlElement;
                    if (target == null) return "ni elementa " + uri + ".";
                    data = Canonical(target, c14n ?? SignedXml.XmlDsigC14NTransformUrl);
                }
                else if (c14n != null)
                {
                    var referenced = new XmlDocument { PreserveWhitespace = true };
                    referenced.Load(new MemoryStream(document));
                    data = Canonical(referenced.DocumentElement, c14n);
                }
                else
                {
                    data = document;
                }
                var digestMethod = reference.SelectSingleNode("ds:DigestMethod/@Algorithm", ns)?.Value ?? "";
                var digest = HashAlgorithm.Create(digestMethod.Substring(digestMethod.LastIndexOf('#') + 1)).ComputeHash(data);
                if (Convert.ToBase64String(digest) != reference.SelectSingleNode("ds:DigestValue", ns)?.InnerText.Trim())
                    return "povzetek " + (uri.StartsWith("#") ? uri : "dokumenta") + " ne ustreza.";
            }
            // A manifest names the document with the library's digest: SHA-1, written in hex, then in Base64.
            var manifest = signature.SelectNodes("//ds:Manifest/ds:Reference/ds:DigestValue", ns).Cast<XmlNode>().ToList();
            if (manifest.Count == 0 && signedInfo.SelectNodes("ds:Reference[not(starts-with(@URI, '#'))]", ns).Count == 0) return "podpis ne navaja dokumenta.";
            using (var sha1 = SHA1.Create())
            {
                var hex = string.Concat(sha1.ComputeHash(document).Select(b => b.ToString("x2")));
                if (manifest.Any(d => d.InnerText.Trim() != Convert.ToBase64String(Encoding.UTF8.GetBytes(hex)))) return "povzetek dokumenta v manifestu ne ustreza.";
            }
            var method = signedInfo.SelectSingleNode("ds:SignatureMethod/@Algorithm", ns)?.Value ?? "";
            var hash = new HashAlgorithmName(method.Substring(method.LastIndexOfAny(new[] { '#', '-' }) + 1).ToUpperInvariant());
            var canonicalization = signedInfo.SelectSingleNode("ds:CanonicalizationMethod/@Algorithm", ns)?.Value ?? SignedXml.XmlDsigC14NTransformUrl;
            var key = new X509Certificate2(Convert.FromBase64String(certificate.InnerText.Trim())).GetRSAPublicKey();
            return key.VerifyData(Canonical(signedInfo, canonicalization), Convert.FromBase64String(value.InnerText.Trim()), hash, RSASignaturePadding.Pkcs1)
                ? null : "vrednost podpisa ne ustreza.";
        }

        /// <summary>The element in canonical form, with the namespaces it has from its ancestors.</summary>
        private static byte[] Canonical(XmlElement element, string algorithm)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            var copy = (XmlElement)document.ImportNode(element, true);
            for (var parent = element.ParentNode as XmlElement; parent != null; parent = parent.ParentNode as XmlElement)
            {
                foreach (XmlAttribute attribute in parent.Attributes)
                {
                    if ((attribute.Prefix == "xmlns" || attribute.Name == "xmlns") && !copy.HasAttribute(attribute.Name)) copy.SetAttribute(attribute.Name, attribute.Value);
                }
            }
            document.AppendChild(copy);
            var comments = algorithm.EndsWith("WithComments");
            System.Security.Cryptography.Xml.Transform transform = algorithm.StartsWith(SignedXml.XmlDsigExcC14NTransformUrl)
                ? new XmlDsigExcC14NTransform(comments) : (System.Security.Cryptography.Xml.Transform)new XmlDsigC14NTransform(comments);
            transform.LoadInput(document);
            using (var output = (Stream)transform.GetOutput(typeof(Stream)))
            using (var bytes = new MemoryStream())
            {
                output.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        #endregion

        #region Helpers

        private static string Parameter(XElement operation, string name) => (string)operation.Element(Ns + name);

        private static string Text(XElement m, string name)
        {
            var value = (string)m?.Element(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static string Required(XElement m, string name) =>
            Text(m, name) ?? throw new CosFault("2001", "Zahtevano polje je prazno: " + name + ".");

        private static DateTime Date(string value)
        {
            try { return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Local); }
            catch (FormatException) { throw new CosFault("2002", "Oblika datuma " + value + " je napačna."); }
        }

        private static XElement Ok(string name, params object[] content) => new XElement(name, new XElement("IsSuccessful", true), content);

        private static XElement DocumentResponse(string name, Referral referral, params object[] content) =>
            Ok(name, new XElement("XdsDocumentHandleId", "urn:uuid:" + referral.PendingXds), new XElement("XdsDocumentHandleUniqueId", referral.PendingXds),
                new XElement("XdsDocumentHandleRepositoryUniqueId", "2.999.1"), content);

        private static XElement ParseDocument(string document)
        {
            try
            {
                var root = XElement.Parse(document ?? "");
                return root.Name == R + "Referral_document" ? root : throw new CosFault("1001", "Dokument ni napotnica (r:Referral_document).");
            }
            catch (XmlException e) { throw new CosFault("1001", "Dokument napotnice ni pravilno oblikovan: " + e.Message); }
        }

        /// <summary>The text of r:…/r:leaf/r:value/oe:value along the path of element names.</summary>
        private static string Leaf(XElement root, params string[] path) =>
            path.Aggregate(root, (e, name) => e?.Element(R + name))?.Element(R + "value")?.Element(OE + "value")?.Value;

        private static XElement Coded(string name, string text, string code) =>
            new XElement(R + name, new XElement(R + "value", new XElement(OE + "value", text),
                new XElement(OE + "defining_code", new XElement(OE + "terminology_id", new XElement(OE + "value", "local")), new XElement(OE + "code_string", code))));

        private Referral FindReferral(XElement m, params string[] statuses) => FindReferral(Required(m, "ReferralUniqueIdentifier"), statuses);

        private Referral FindReferral(string id, params string[] statuses)
        {
            if (!referrals.TryGetValue(id, out var referral)) throw new CosFailure("2", "Napotnica " + id + " ne obstaja.");
            if (statuses.Length > 0 && !statuses.Contains(referral.Status))
                throw new CosFailure("3007", "Status napotnice " + id + " (" + referral.Status + ") operacije ne dovoljuje.");
            return referral;
        }

        private static void CheckPatient(Referral referral, XElement m)
        {
            if (Required(m, "PatientInsuranceIdentifier") != Leaf(XElement.Parse(referral.Document ?? referral.Pending), "Personal_insurance", "insurance_number"))
                throw new CosFailure("2002", "Številka zavarovanca ne ustreza napotnici.");
        }

        private XElement Procedure(string code) =>
            data.Elements("procedure").FirstOrDefault(p => (string)p.Attribute("code") == code) ?? throw new CosFault("3006", "Zdravstvena storitev " + code + " ni aktivna.");

        private XElement Facility(string code) =>
            data.Elements("facility").FirstOrDefault(f => (string)f.Attribute("code") == code) ?? throw new CosFault("3009", "Izvajalec " + code + " ne obstaja.");

        private static XElement Offer(XElement facility, string procedure) =>
            facility.Elements("offers").FirstOrDefault(o => (string)o.Attribute("procedure") == procedure);

        private static string Address(XElement facility) =>
            (string)facility.Attribute("street") + ", " + (string)facility.Attribute("postalCode") + " " + (string)facility.Attribute("city");

        private static void CheckSex(XElement procedure, string sex)
        {
            var only = (string)procedure.Attribute("sex");
            if (only != null && sex != only) throw new CosFault("3001", "Storitev " + (string)procedure.Attribute("code") + " se izvaja samo za spol " + only + ".");
        }

        /// <summary>Free slots of the offer from the given time on, working days within 90 days, not booked or held.</summary>
        private IEnumerable<DateTime> Slots(XElement facility, XElement offer, DateTime from)
        {
            var code = (string)facility.Attribute("code");
            var procedure = (string)offer.Attribute("procedure");
            var times = ((string)offer.Attribute("times")).Split(' ').Select(t => TimeSpan.Parse(t, CultureInfo.InvariantCulture)).ToArray();
            var first = DateTime.Today.AddDays((int)offer.Attribute("leadDays"));
            for (var day = from.Date > first ? from.Date : first; day < DateTime.Today.AddDays(90); day = day.AddDays(1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) continue;
                foreach (var slot in times.Select(t => day + t).Where(s => s >= from))
                {
                    if (!appointments.Values.Concat(holds.Values).Any(a => !a.Cancelled && a.Facility == code && a.Procedure == procedure && a.When == slot)) yield return slot;
                }
            }
        }

        #endregion
    }
}
