/*
 * Builds serialized request messages for an external appointment and referral service, and maps
 * that service's serialized replies back into the library's model objects such as ProstiTermin,
 * RezerviranTermin and S11StatusOperacije. Each Create...Message method checks the objects it
 * needs and throws SplosnaIzjema when one is missing. It then copies fields into a request object,
 * takes the API key and provider-specific index from the shared configuration where the request
 * has them, and returns the string from SerializationHelper.Serialize. Each Parse... method
 * deserializes one reply type with SerializationHelper.Deserialize and copies its fields into
 * model objects. The methods pair up by message type, for example a BookReservationRequest from
 * CreateBookReservationMessage and a BookReservationResponse read by ParseBookReservationResponse.
 * Values read by one parser, such as HOSId, Status and Datum, are read again by later Create
 * methods.
 */
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Model.EHealthBase;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.External.Messages;
using TALRITIX.eHealth.IK.Model.Izjeme;
using TALRITIX.eHealth.IK.Model.Napotnice;
using System;
using System.Collections.Generic;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Holds only static members and no fields of its own. The only shared state it reads is the
    /// configuration under Konfiguracija.IKConfig, which it reads at each call.
    /// </summary>
    public class RequestCreator
    {
        /// <summary>
        /// Gives the web service version from configuration, with 1 as the floor for unset values:
        /// a configured 3 gives 3, while 0 or -2 gives 1.
        /// </summary>
        public static int Version
        {
            get
            {
                int version = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.WebServicesVersion;
                if (version > 0)
                    return version;
                else
                    return 1;
            }
        }

        #region 1. fakulteativni del

        #region 1.1 Stanje za sifro storitve

        /// <summary>
        /// Builds the query for free slots for one procedure code, region and urgency. Unlike the
        /// booking messages, it adds no API key and no provider index.
        /// </summary>
        internal static string CreateGetFreeSlotForProcedureMessage(S34Regija regija, string sifraStoritve, S22StopnjaNujnosti stopnjaNujnosti)
        {
            FreeSlotForProcedureRequest request = new FreeSlotForProcedureRequest();
            request.MedicalProcedureCode = sifraStoritve;
            // The region is sent as its XML code from GetXmlValue, not as its enum name.
            request.RegionCode = regija.GetXmlValue();
            // Urgency is sent as the enum's numeric value written as text, so a member whose value
            // is 2 is sent as "2". The parsers turn such codes back into the enum through ToEnum.
            request.UrgencyTypeCode = ((int)stopnjaNujnosti).ToString();

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        /// <summary>
        /// Turns each FreeSlotForProcedureResponse entry into one ProstiTermin, in the order
        /// received. A null reply or a null entry list gives an empty array, never null, so callers
        /// can loop over the result without a check.
        /// </summary>
        internal static ProstiTermin[] ParseFreeSlotForProcedureResponse(string result)
        {
            List<ProstiTermin> termini = new List<ProstiTermin>();
            ArrayOfFreeSlotForProcedureResponse response = SerializationHelper.Deserialize<ArrayOfFreeSlotForProcedureResponse>(result);
            if (response != null && response.FreeSlotForProcedureResponse != null)
            {
                foreach (FreeSlotForProcedureResponse e in response.FreeSlotForProcedureResponse)
                {
                    ProstiTermin termin = new ProstiTermin();
                    // The service sends the facility address as one string, so the whole address
                    // goes into Ulica and the other Naslov fields stay unset.
                    termin.Institucija = new Institucija()
                    {
                        Id = e.MedicalFacilityId,
                        IdBPI = e.MedicalFacilityCode,
                        Naziv = e.MedicalFacilityName,
                        Naslov = new Naslov() { Ulica = e.MedicalFacilityAddress }
                    };
                    termin.Pisarna = new Pisarna()
                    {
                        SpletniNaslov = e.OfficeWebAddress,
                        DelovniCas = e.OfficeBussinessHours,
                        EMail = e.OfficeEMail,
                        Fax = e.OfficeFax,
                        Kraj = e.OfficeCity,
                        Naslov = e.OfficeAddress,
                        Phone = e.OfficePhone,
                        PostnaStevilka = e.OfficePostalCode,
                    };
                    // Both "date is set" flags are set to true for every entry, whatever date
                    // values the reply holds.
                    termin.Datum = e.FirstSlotDate;
                    termin.DatumDolocen = true;
                    termin.DatumBlokTermina = e.BlockSlotDate;
                    termin.DatumBlokTerminaDolocen = true;
                    termin.NazivStoritve = e.MedicalProcedureName;
                    // An empty, non-numeric-and-unknown or undefined urgency code falls back to
                    // Redno instead of throwing.
                    termin.Nujnost = ToEnum(e.UrgencyTypeCode, S22StopnjaNujnosti.Redno);
                    termin.Opombe = e.AdditionalNotes;
                    termin.Regija = e.RegionCode;
                    termin.SifraStoritve = e.MedicalProcedureCode;
                    // Maps the reply's response code back to the slot status through its XML
                    // value. CreateBookReservationMessage later sends this status back as
                    // ResponseCode.
                    termin.Status = e.ResponseCode.GetXmlValue<S23StatusTermina>();
                    termini.Add(termin);
                }
            }

            return termini.ToArray();
        }

        #endregion

        #region 1.2 Predrezervacija

        /// <summary>
        /// Builds a prereservation request for one facility, procedure and referral. A patient is
        /// required because birth date, sex and identifiers are read from it. izvenDelovnegaCasa
        /// may be null.
        /// </summary>
        internal static string CreateGetPrereservationForProcedureMessage(string sifraInstitucije, string sifraStoritve, string bookerId,
            string idNapotnice, S22StopnjaNujnosti nujnost, DateTime zacetniDatum, Pacient pacient, string diagnoza, string cas, bool? izvenDelovnegaCasa)
        {
            if(pacient==null)
            {
                throw new SplosnaIzjema("Za izvedbo predrezervacije je potrebno navesti podatke o pacientu.");
            }

            PrereservationRequest request = new PrereservationRequest();
            request.MedicalProcedureCode = sifraStoritve;
            // A null izvenDelovnegaCasa becomes false with the Specified flag false. True or false
            // sets the flag to true. This lets the two fields tell "not given" apart from a real
            // false.
            request.BeforeAfterTime = izvenDelovnegaCasa.GetValueOrDefault();
            request.BeforeAfterTimeSpecified = izvenDelovnegaCasa.HasValue;
            request.BookerIdentifier = bookerId;
            request.MedicalFacilityCode = sifraInstitucije;
            request.PatientBirthDate = pacient.DatumRojstva;
            // Sex codes: Moski gives "M", Zenski gives "F", and any other value gives "N". The
            // same mapping appears in every request built from a patient below.
            request.PatientSex = pacient.Spol == S08Spol.Moski ? "M" : (pacient.Spol == S08Spol.Zenski ? "F" : "N");
            request.PatientUniqueIdentifier = pacient.EMSO;
            request.PatientInsuranceIdentifier = pacient.ZZZSId;
            request.ReferralDiagnosis = diagnoza;
            request.ReferralUniqueIdentifier = idNapotnice;
            request.UrgencyTypeCode = ((int)nujnost).ToString();
            request.StartDate = zacetniDatum;
            request.Time = cas;
            // The facility-specific code comes from configuration, not from a parameter, so every
            // prereservation from this installation carries the same value.
            request.MedicalFacilitySpecificCode = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex;

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        /// <summary>
        /// Maps each prereservation entry to a ProstiTermin and gives an empty array when the reply
        /// or its list is null. The fields set here (Institucija.IdBPI, SifraStoritve, Nujnost,
        /// HOSId, Status) are the ones that CreateBookReservationMessage and its V2 form read from
        /// a ProstiTermin.
        /// </summary>
        internal static ProstiTermin[] ParsePrereservationForProcedureResponse(string result)
        {
            List<ProstiTermin> termini = new List<ProstiTermin>();
            ArrayOfPrereservationResponse response = SerializationHelper.Deserialize<ArrayOfPrereservationResponse>(result);
            if (response != null && response.PrereservationResponse != null)
            {
                foreach (PrereservationResponse i in response.PrereservationResponse)
                {
                    ProstiTermin prenovalniTermin = new ProstiTermin();
                    prenovalniTermin.Datum = i.DateTime;
                    // The date is marked as set for every entry, whatever value DateTime held.
                    prenovalniTermin.DatumDolocen = true;
                    prenovalniTermin.HOSId = i.HOSIdentifier;
                    prenovalniTermin.SifraStoritve = i.MedicalProcedureCode;
                    prenovalniTermin.NazivStoritve = i.Name;
                    // Only the facility code is known from this reply. The name and address of the
                    // Institucija stay empty.
                    prenovalniTermin.Institucija = new Institucija() { IdBPI = i.MedicalFacilityCode };
                    prenovalniTermin.Nujnost = ToEnum(i.UrgencyTypeCode, S22StopnjaNujnosti.Redno);
                    prenovalniTermin.Opis = i.Description;
                    prenovalniTermin.Status = i.ResponseCode.GetXmlValue<S23StatusTermina>();

                    termini.Add(prenovalniTermin);
                }
            }

            return termini.ToArray();
        }

        #endregion

        #region 1.3 Rezervacija termina

        /// <summary>
        /// Builds a booking request from a chosen slot and patient. It requires a non-null patient,
        /// a non-null slot, and a slot whose Institucija has a non-empty IdBPI, checked in that
        /// order. Procedure, facility, urgency, HOSId and status come from the slot.
        /// Patient-request and medical-condition flags are sent as plain booleans here.
        /// </summary>
        internal static string CreateBookReservationMessage(ProstiTermin prostiTermin, Pacient pacient, string bookerId, string idNapotnice, string diagnoza,
            bool kontrolniPregled, bool zahtevaPacienta,  bool medicinskoPogojeno, DateTime datumRezervacije, string healthcareProviderIndex)
        {
            if (pacient == null) throw new SplosnaIzjema("Za izvedbo rezervacije je potrebno navesti podatke o pacientu.");
            if (prostiTermin == null) throw new SplosnaIzjema("Za izvedbo rezervacije je potrebno navesti podatke o prostem terminu.");
            if (prostiTermin.Institucija == null || string.IsNullOrEmpty(prostiTermin.Institucija.IdBPI))
                throw new SplosnaIzjema("Za izvedbo rezervacije je potrebno navesti šifro institucije, pri kateri želite opraviti rezervacijo.");
            
            BookReservationRequest request = new BookReservationRequest();
            request.MedicalProcedureCode = prostiTermin.SifraStoritve;
            request.BookerIdentifier = bookerId;
            request.MedicalFacilityCode = prostiTermin.Institucija.IdBPI;
            request.PatientBirthDate = pacient.DatumRojstva;
            request.PatientSex = pacient.Spol == S08Spol.Moski ? "M" : (pacient.Spol == S08Spol.Zenski ? "F" : "N");
            request.PatientUniqueIdentifier = pacient.EMSO;
            request.PatientInsuranceIdentifier = pacient.ZZZSId;
            // Joins first and second given names with one space only when the second is non-empty:
            // "Ana" and "Marija" give "Ana Marija", and "Ana" with an empty Ime2 gives "Ana". The
            // surname on the next line is joined the same way.
            request.PatientName = pacient.Ime + (!string.IsNullOrEmpty(pacient.Ime2) ? " " + pacient.Ime2 : "");
            request.PatientSurname = pacient.Priimek + (!string.IsNullOrEmpty(pacient.Priimek2) ? " " + pacient.Priimek2 : "");
            // A missing Naslov leaves all five address fields null. A Naslov without Posta still
            // sends street, house number and district code, but leaves the city name and postal
            // code null.
            request.StreetName = pacient.Naslov != null ? pacient.Naslov.Ulica : null;
            request.StreetNumber = pacient.Naslov != null ? pacient.Naslov.HisnaStevilka : null;
            request.CityName = pacient.Naslov != null && pacient.Naslov.Posta != null ? pacient.Naslov.Posta.Naziv : null;
            request.CityPostalCode = pacient.Naslov != null && pacient.Naslov.Posta != null ? pacient.Naslov.Posta.Sifra : null;
            request.DistrictCode = pacient.Naslov != null ? pacient.Naslov.SifraObcine : null;
            request.PatientEMail = pacient.Email;
            request.PatientPhone = pacient.GetPhoneNumber();
            request.PatientMobile = pacient.GetMobilePhoneNumber();
            request.OfficePhone = pacient.PisarnaTelefon;
            request.OfficeNotes = pacient.PisarnaOpombe;
            request.RequestedByPatient = zahtevaPacienta;
            request.ReferralDiagnosis = diagnoza;
            request.ReferralUniqueIdentifier = idNapotnice;
            // Urgency is taken from the slot being booked, not from a parameter, and is sent as
            // the enum's number in text form.
            request.UrgencyTypeCode = ((int)prostiTermin.Nujnost).ToString();
            request.ApiKey = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey;
            request.HOSIdentifier = prostiTermin.HOSId;
            request.HealthcareProviderIndex = healthcareProviderIndex;
            request.ControlExam = kontrolniPregled;
            request.MedicallyConditioned = medicinskoPogojeno;
            request.BookedDate = datumRezervacije;
            // Sends the slot's status back to the service as its XML code. This is the status that
            // the free-slot or prereservation parser read from the service.
            request.ResponseCode = prostiTermin.Status.GetXmlValue();
            request.MedicalFacilitySpecificCode = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex;
            

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        /// <summary>
        /// Second form of the booking request. Patient request and medical condition are code enums
        /// instead of booleans, and two flags are added: wanting a specific doctor and having been
        /// told of other options. The null checks and patient mapping are the same as in
        /// CreateBookReservationMessage.
        /// </summary>
        internal static string CreateBookReservationV2Message(ProstiTermin prostiTermin, Pacient pacient, string bookerId, string idNapotnice, string diagnoza,
            bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, DateTime datumRezervacije, string healthcareProviderIndex,
            bool specificDoctor, bool informedOfOthers)
        {
            if (pacient == null) throw new SplosnaIzjema("Za izvedbo rezervacije je potrebno navesti podatke o pacientu.");
            if (prostiTermin == null) throw new SplosnaIzjema("Za izvedbo rezervacije je potrebno navesti podatke o prostem terminu.");
            if (prostiTermin.Institucija == null || string.IsNullOrEmpty(prostiTermin.Institucija.IdBPI))
                throw new SplosnaIzjema("Za izvedbo rezervacije je potrebno navesti šifro institucije, pri kateri želite opraviti rezervacijo.");
            
            BookReservationV2Request request = new BookReservationV2Request();
            request.MedicalProcedureCode = prostiTermin.SifraStoritve;
            request.BookerIdentifier = bookerId;
            request.MedicalFacilityCode = prostiTermin.Institucija.IdBPI;
            request.PatientBirthDate = pacient.DatumRojstva;
            request.PatientSex = pacient.Spol == S08Spol.Moski ? "M" : (pacient.Spol == S08Spol.Zenski ? "F" : "N");
            request.PatientUniqueIdentifier = pacient.EMSO;
            request.PatientInsuranceIdentifier = pacient.ZZZSId;
            request.PatientName = pacient.Ime + (!string.IsNullOrEmpty(pacient.Ime2) ? " " + pacient.Ime2 : "");
            request.PatientSurname = pacient.Priimek + (!string.IsNullOrEmpty(pacient.Priimek2) ? " " + pacient.Priimek2 : "");
            request.StreetName = pacient.Naslov != null ? pacient.Naslov.Ulica : null;
            request.StreetNumber = pacient.Naslov != null ? pacient.Naslov.HisnaStevilka : null;
            request.CityName = pacient.Naslov != null && pacient.Naslov.Posta != null ? pacient.Naslov.Posta.Naziv : null;
            request.CityPostalCode = pacient.Naslov != null && pacient.Naslov.Posta != null ? pacient.Naslov.Posta.Sifra : null;
            request.DistrictCode = pacient.Naslov != null ? pacient.Naslov.SifraObcine : null;
            request.PatientEMail = pacient.Email;
            request.PatientPhone = pacient.GetPhoneNumber();
            request.PatientMobile = pacient.GetMobilePhoneNumber();
            request.OfficePhone = pacient.PisarnaTelefon;
            request.OfficeNotes = pacient.PisarnaOpombe;
            // NiDoloceno stands for "nothing chosen". It is sent as null so the request has no code,
            // and any other member is sent as its XML value.
            request.RequestedByPatient = zahtevaPacienta == S38ZeljePacienta.NiDoloceno ? null : zahtevaPacienta.GetXmlValue();
            request.ReferralDiagnosis = diagnoza;
            request.ReferralUniqueIdentifier = idNapotnice;
            request.UrgencyTypeCode = ((int)prostiTermin.Nujnost).ToString();
            request.ApiKey = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey;
            request.HOSIdentifier = prostiTermin.HOSId;
            request.HealthcareProviderIndex = healthcareProviderIndex;
            request.ControlExam = kontrolniPregled;
            // The same NiDoloceno-to-null rule applies to medical conditioning.
            request.MedicallyConditioned = medicinskoPogojeno == S39MedicinskoPogojeno.NiDoloceno ? null : medicinskoPogojeno.GetXmlValue();
            request.BookedDate = datumRezervacije;
            request.ResponseCode = prostiTermin.Status.GetXmlValue();
            request.MedicalFacilitySpecificCode = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex;
            request.WantsSpecificDoctor = specificDoctor;
            request.WasInformedOfOthers = informedOfOthers;

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        /// <summary>
        /// Always returns a RezerviranTermin, never null. A null reply gives an object with none of
        /// the fields below set. The reply carries no urgency in this mapping, so Nujnost is fixed
        /// to Redno. The date fields are not set here.
        /// </summary>
        internal static RezerviranTermin ParseBookReservationResponse(string result)
        {
            RezerviranTermin rezerviranTermin = new RezerviranTermin();
            BookReservationResponse response = SerializationHelper.Deserialize<BookReservationResponse>(result);
            if (response != null)
            {
                // The facility code is the only Institucija field the reply provides.
                rezerviranTermin.Institucija = new Institucija() { IdBPI = response.MedicalFacilityCode };
                rezerviranTermin.SifraStoritve = response.MedicalProcedureCode;
                rezerviranTermin.IdTermina = response.ApointmentUniqueIdentifier;
                rezerviranTermin.HOSId = response.HOSIdentifier;
                rezerviranTermin.Opombe = response.MedicalFacilityNotes;
                rezerviranTermin.Opis = response.SiteDescription;
                rezerviranTermin.Nujnost = S22StopnjaNujnosti.Redno;
            }

            return rezerviranTermin;
        }

        /// <summary>
        /// Reads the V2 booking reply with the same mapping and the same empty-object result on a
        /// null reply as ParseBookReservationResponse. Only the reply type differs.
        /// </summary>
        internal static RezerviranTermin ParseBookReservationV2Response(string result)
        {
            RezerviranTermin rezerviranTermin = new RezerviranTermin();
            BookReservationV2Response response = SerializationHelper.Deserialize<BookReservationV2Response>(result);
            if (response != null)
            {
                rezerviranTermin.Institucija = new Institucija() { IdBPI = response.MedicalFacilityCode };
                rezerviranTermin.SifraStoritve = response.MedicalProcedureCode;
                rezerviranTermin.IdTermina = response.ApointmentUniqueIdentifier;
                rezerviranTermin.HOSId = response.HOSIdentifier;
                rezerviranTermin.Opombe = response.MedicalFacilityNotes;
                rezerviranTermin.Opis = response.SiteDescription;
                rezerviranTermin.Nujnost = S22StopnjaNujnosti.Redno;
            }

            return rezerviranTermin;
        }

        #endregion

        #region 1.4 Pojavil se je pacient ECD

        /// <summary>
        /// Builds the message that marks a visit for a reserved appointment. It requires the
        /// appointment, its Pacient, and a non-empty facility IdBPI, checked in that order. All
        /// patient data comes from rezerviranTermin.Pacient, not from a separate parameter.
        /// </summary>
        internal static string CreateAppointmentCreatedForReferralMessage(RezerviranTermin rezerviranTermin, string bookerId, string idNapotnice, string diagnoza,
            bool kontrolniPregled, bool zahtevaPacienta, bool medicinskoPogojeno, string healthcareProviderIndex)
        {
            if (rezerviranTermin == null) throw new SplosnaIzjema("Za označitev obiska je potrebno navesti podatke o uporabljenem rezerviranem terminu.");
            if (rezerviranTermin.Pacient == null) throw new SplosnaIzjema("Za označitev obiska je potrebno navesti podatke o pacientu.");
            if (rezerviranTermin.Institucija == null || string.IsNullOrEmpty(rezerviranTermin.Institucija.IdBPI))
                throw new SplosnaIzjema("Za označitev obiska je potrebno navesti šifro ciljne organizacije.");

            AppointmentCreatedForReferralRequest request = new AppointmentCreatedForReferralRequest();
            request.BookerIdentifier = bookerId;
            request.AppointmentUniqueIdentifier = rezerviranTermin.IdTermina;
            // When DatumDolocen is false, the stored Datum is ignored and DateTime.MinValue is
            // sent instead.
            request.AppointmentDate = rezerviranTermin.DatumDolocen ? rezerviranTermin.Datum : DateTime.MinValue;
            request.ResponseCode = rezerviranTermin.Status.GetXmlValue();
            request.MedicalProcedureCode = rezerviranTermin.SifraStoritve;
            request.MedicalFacilityCode = rezerviranTermin.Institucija.IdBPI;
            request.MedicalFacilityNotes = rezerviranTermin.Opombe;
            request.PatientBirthDate = rezerviranTermin.Pacient.DatumRojstva;
            request.PatientSex = rezerviranTermin.Pacient.Spol == S08Spol.Moski ? "M" : (rezerviranTermin.Pacient.Spol == S08Spol.Zenski ? "F" : "N");
            request.PatientUniqueIdentifier = rezerviranTermin.Pacient.EMSO;
            request.PatientInsuranceIdentifier = rezerviranTermin.Pacient.ZZZSId;
            request.PatientName = rezerviranTermin.Pacient.Ime + (!string.IsNullOrEmpty(rezerviranTermin.Pacient.Ime2) ? " " + rezerviranTermin.Pacient.Ime2 : "");
            request.PatientSurname = rezerviranTermin.Pacient.Priimek + (!string.IsNullOrEmpty(rezerviranTermin.Pacient.Priimek2) ? " " + rezerviranTermin.Pacient.Priimek2 : "");
            request.StreetName = rezerviranTermin.Pacient.Naslov != null ? rezerviranTermin.Pacient.Naslov.Ulica : null;
            request.StreetNumber = rezerviranTermin.Pacient.Naslov != null ? rezerviranTermin.Pacient.Naslov.HisnaStevilka : null;
            request.CityName = rezerviranTermin.Pacient.Naslov != null && rezerviranTermin.Pacient.Naslov.Posta != null ? rezerviranTermin.Pacient.Naslov.Posta.Naziv : null;
            request.CityPostalCode = rezerviranTermin.Pacient.Naslov != null && rezerviranTermin.Pacient.Naslov.Posta != null ? rezerviranTermin.Pacient.Naslov.Posta.Sifra : null;
            request.DistrictCode = rezerviranTermin.Pacient.Naslov != null ? rezerviranTermin.Pacient.Naslov.SifraObcine : null;
            request.PatientEMail = rezerviranTermin.Pacient.Email;
            request.PatientPhone = rezerviranTermin.Pacient.GetPhoneNumber();
            request.PatientMobile = rezerviranTermin.Pacient.GetMobilePhoneNumber();
            request.OfficePhone = rezerviranTermin.Pacient.PisarnaTelefon;
            request.OfficeNotes = rezerviranTermin.Pacient.PisarnaOpombe;
            // The site description comes from the patient's LokacijaOpis, not from the
            // appointment's Opis.
            request.SiteDescription = rezerviranTermin.Pacient.LokacijaOpis;
            request.RequestedByPatient = zahtevaPacienta;
            request.ReferralDiagnosis = diagnoza;
            request.ReferralUniqueIdentifier = idNapotnice;
            request.UrgencyTypeCode = ((int)rezerviranTermin.Nujnost).ToString();
            request.ApiKey = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey;
            request.HOSIdentifier = rezerviranTermin.HOSId;
            request.HealthcareProviderIndex = healthcareProviderIndex;
            request.ControlExam = kontrolniPregled;
            request.MedicallyConditioned = medicinskoPogojeno;
            // This request names the configured index HealthcareProviderSpecificIndex, while
            // booking and cancellation use MedicalFacilitySpecificCode for the same configured
            // value.
            request.HealthcareProviderSpecificIndex = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex;

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        /// <summary>
        /// Second form of the visit message. Patient request and medical condition become codes,
        /// NiDoloceno becomes null as in the V2 booking, and the specific-doctor,
        /// informed-of-others and nullable "aware the statutory deadline has passed" flags are
        /// added. Null checks match the first form.
        /// </summary>
        internal static string CreateAppointmentCreatedForReferralV2Message(RezerviranTermin rezerviranTermin, string bookerId, string idNapotnice, string diagnoza,
            bool kontrolniPregled, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno, string healthcareProviderIndex, bool specificDoctor,
            bool informedOfOthers, bool? terminPoPotekuZakonskihRokov)
        {
            if (rezerviranTermin == null) throw new SplosnaIzjema("Za označitev obiska je potrebno navesti podatke o uporabljenem rezerviranem terminu.");
            if (rezerviranTermin.Pacient == null) throw new SplosnaIzjema("Za označitev obiska je potrebno navesti podatke o pacientu.");
            if (rezerviranTermin.Institucija == null || string.IsNullOrEmpty(rezerviranTermin.Institucija.IdBPI))
                throw new SplosnaIzjema("Za označitev obiska je potrebno navesti šifro ciljne organizacije.");

            AppointmentCreatedForReferralV2Request request = new AppointmentCreatedForReferralV2Request();
            request.BookerIdentifier = bookerId;
            request.AppointmentUniqueIdentifier = rezerviranTermin.IdTermina;
            request.AppointmentDate = rezerviranTermin.DatumDolocen ? rezerviranTermin.Datum : DateTime.MinValue;
            request.ResponseCode = rezerviranTermin.Status.GetXmlValue();
            request.MedicalProcedureCode = rezerviranTermin.SifraStoritve;
            request.MedicalFacilityCode = rezerviranTermin.Institucija.IdBPI;
            request.MedicalFacilityNotes = rezerviranTermin.Opombe;
            request.PatientBirthDate = rezerviranTermin.Pacient.DatumRojstva;
            request.PatientSex = rezerviranTermin.Pacient.Spol == S08Spol.Moski ? "M" : (rezerviranTermin.Pacient.Spol == S08Spol.Zenski ? "F" : "N");
            request.PatientUniqueIdentifier = rezerviranTermin.Pacient.EMSO;
            request.PatientInsuranceIdentifier = rezerviranTermin.Pacient.ZZZSId;
            request.PatientName = rezerviranTermin.Pacient.Ime + (!string.IsNullOrEmpty(rezerviranTermin.Pacient.Ime2) ? " " + rezerviranTermin.Pacient.Ime2 : "");
            request.PatientSurname = rezerviranTermin.Pacient.Priimek + (!string.IsNullOrEmpty(rezerviranTermin.Pacient.Priimek2) ? " " + rezerviranTermin.Pacient.Priimek2 : "");
            request.StreetName = rezerviranTermin.Pacient.Naslov != null ? rezerviranTermin.Pacient.Naslov.Ulica : null;
            request.StreetNumber = rezerviranTermin.Pacient.Naslov != null ? rezerviranTermin.Pacient.Naslov.HisnaStevilka : null;
            request.CityName = rezerviranTermin.Pacient.Naslov != null && rezerviranTermin.Pacient.Naslov.Posta != null ? rezerviranTermin.Pacient.Naslov.Posta.Naziv : null;
            request.CityPostalCode = rezerviranTermin.Pacient.Naslov != null && rezerviranTermin.Pacient.Naslov.Posta != null ? rezerviranTermin.Pacient.Naslov.Posta.Sifra : null;
            request.DistrictCode = rezerviranTermin.Pacient.Naslov != null ? rezerviranTermin.Pacient.Naslov.SifraObcine : null;
            request.PatientEMail = rezerviranTermin.Pacient.Email;
            request.PatientPhone = rezerviranTermin.Pacient.GetPhoneNumber();
            request.PatientMobile = rezerviranTermin.Pacient.GetMobilePhoneNumber();
            request.OfficePhone = rezerviranTermin.Pacient.PisarnaTelefon;
            request.OfficeNotes = rezerviranTermin.Pacient.PisarnaOpombe;
            request.SiteDescription = rezerviranTermin.Pacient.LokacijaOpis;
            request.RequestedByPatient = zahtevaPacienta == S38ZeljePacienta.NiDoloceno ? null : zahtevaPacienta.GetXmlValue();
            request.ReferralDiagnosis = diagnoza;
            request.ReferralUniqueIdentifier = idNapotnice;
            request.UrgencyTypeCode = ((int)rezerviranTermin.Nujnost).ToString();
            request.ApiKey = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey;
            request.HOSIdentifier = rezerviranTermin.HOSId;
            request.HealthcareProviderIndex = healthcareProviderIndex;
            request.ControlExam = kontrolniPregled;
            request.MedicallyConditioned = medicinskoPogojeno == S39MedicinskoPogojeno.NiDoloceno ? null : medicinskoPogojeno.GetXmlValue();
            request.HealthcareProviderSpecificIndex = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex;
            request.WantsSpecificDoctor = specificDoctor;
            request.WasInformedOfOthers = informedOfOthers;
            // A null terminPoPotekuZakonskihRokov sends false with AwareOfExpirationSpecified
            // false. A true or false value sets the flag to true.
            request.AwareOfExpiration = terminPoPotekuZakonskihRokov;
            request.AwareOfExpirationSpecified = terminPoPotekuZakonskihRokov.HasValue;

            string message = SerializationHelper.Serialize(request);
            return message;
        }
        #endregion

        #region 1.5 Odpoved rezerviranega termina

        /// <summary>
        /// Builds a cancellation for a reserved appointment, identified by facility code, HOSId and
        /// appointment id. Only a null appointment and a null Institucija are rejected, so an empty
        /// IdBPI is passed on as it is.
        /// </summary>
        internal static string CreateCancelReservationMessage(RezerviranTermin rezerviranTermin, string healthcareProviderIndex,
            S37RazlogRazveljavitveNarocila razlogSifra, string razlogOpis)
        {
            if (rezerviranTermin == null)
                throw new SplosnaIzjema("Ob preklicu rezervacije je potrebno navesti podatke o rezerviranem terminu.");

            if (rezerviranTermin.Institucija == null)
                throw new SplosnaIzjema("Ob preklicu rezervacije je potrebno navesti podatke o ustanovi, v kateri je termin rezerviran.");
            
            CancelReservationRequest request = new CancelReservationRequest();
            request.MedicalFacilityCode = rezerviranTermin.Institucija.IdBPI;
            request.ApiKey = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey;
            request.HOSIdentifier = rezerviranTermin.HOSId;
            request.HealthcareProviderIndex = healthcareProviderIndex;
            request.ApointmentUniqueIdentifier = rezerviranTermin.IdTermina;
            // The same free-text reason is written to both CancellationReason and
            // CancellationReasonDescription, next to the coded reason from razlogSifra.
            request.CancellationReason = razlogOpis;
            request.CancellationReasonCode = razlogSifra.GetXmlValue();
            request.CancellationReasonDescription = razlogOpis;
            request.MedicalFacilitySpecificCode = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex;

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        /// <summary>
        /// Returns OK only when the reply exists and CancellationStatus equals bool.TrueString
        /// exactly. The == comparison is ordinal and case-sensitive, so "True" gives OK, while
        /// "true", "False", null or a null reply gives Napaka.
        /// </summary>
        internal static S11StatusOperacije ParseCancelReservationResponse(string result)
        {
            CancelReservationResponse response = SerializationHelper.Deserialize<CancelReservationResponse>(result);

            if (response != null && response.CancellationStatus == bool.TrueString)
                return S11StatusOperacije.OK;
            else
                return S11StatusOperacije.Napaka;
        }

        #endregion

        #region 1.6 Sprejem na napotnico

        /// <summary>
        /// Builds the message recording admission on a referral. It requires the izvajalec, its
        /// Institucija and its Zdravnik, because doctor and organisation identifiers and names are
        /// read from them without further null checks.
        /// </summary>
        internal static string CreateReferralAdmissionMessage(string healthcareProviderIndex, string idNapotnice, Izvajalec izvajalec, DateTime datumSprejema)
        {
            if (izvajalec == null) throw new SplosnaIzjema("Za sprejem na napotnico je potrebno navesti podatke o izvajalcu.");
            if (izvajalec.Institucija == null) throw new SplosnaIzjema("Za sprejem na napotnico je potrebno navesti podatke o instituciji izvajalca.");
            if (izvajalec.Zdravnik == null) throw new SplosnaIzjema("Za sprejem na napotnico je potrebno navesti podatke o zdravniku izvajalcu.");
            
            ReferralAdmissionRequest request = new ReferralAdmissionRequest();
            request.ApiKey = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.ApiKey;
            request.HealthcareProviderIndex = healthcareProviderIndex;
            request.ReferralUniqueIdentifier = idNapotnice;
            request.AdmissionDatetime = datumSprejema;
            request.AdmissionDocFamilyName = izvajalec.Zdravnik.Priimek;
            request.AdmissionDocGivenName = izvajalec.Zdravnik.Ime;
            request.AdmissionDocIdentifier = izvajalec.Zdravnik.IdBPI;
            request.AdmissionOrgIdentifier = izvajalec.Institucija.IdBPI;
            request.AdmissionOrgDepartmentIden1 = izvajalec.Institucija.SifraDejavnosti1;
            request.AdmissionOrgDepartmentIden2 = izvajalec.Institucija.SifraDejavnosti2;
            // Whether the admitting organisation is in the public network comes from
            // izvajalec.JavnaMreza, not from configuration.
            request.AdmissionOrgInPublicHealth = izvajalec.JavnaMreza;
            request.AdmissionOrgName = izvajalec.Institucija.Naziv;
            // Referral type NiDoloceno means "not chosen" and is sent as null. Any other type is sent
            // as its numeric value written as a string.
            request.AdmissionReferralTypeCode = izvajalec.VrstaNapotitve != S32VrstaNapotitve.NiDoloceno ? ((int)izvajalec.VrstaNapotitve).ToString() : null;
            request.HealthcareProviderSpecificIndex = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaNapotnice.HealthcareProviderSpecificIndex;

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        #endregion

        #region 1.7 Poizvedba o rezerviranem terminu

        /// <summary>
        /// Unlike the booking parsers, this returns null unless the reply exists, reports
        /// IsSuccessful, and holds an Appointment. Callers must check for null before use.
        /// </summary>
        internal static RezerviranTermin ParseGetAppointmentResponse(string result)
        {
            RezerviranTermin rezerviranTermin = null;
            GetAppointmentResponse response = SerializationHelper.Deserialize<GetAppointmentResponse>(result);
            if (response != null && response.IsSuccessful && response.Appointment != null)
            {
                rezerviranTermin = new RezerviranTermin();
                rezerviranTermin.Institucija = new Institucija()
                {
                    Naziv = response.Appointment.MedicalFacilityName,
                    Naslov = new Naslov() { Ulica = response.Appointment.MedicalFacilityAddress },
                    SpletnaStranURL = response.Appointment.MedicalFacilityWebAddress,
                    Telefon = response.Appointment.MedicalFacilityPhone
                };
                // The reply has one facility phone, so the same number fills both
                // Institucija.Telefon and Pisarna.Phone.
                rezerviranTermin.Pisarna = new Pisarna()
                {
                    EMail = response.Appointment.MedicalFacilityEMail,
                    Fax = response.Appointment.MedicalFacilityFax,
                    Phone = response.Appointment.MedicalFacilityPhone
                };
                // The service gives name and surname as one string, which is stored whole in Ime.
                // Priimek, Ime2 and Priimek2 stay unset. Only one phone entry, of type Telefon, is
                // created.
                rezerviranTermin.Pacient = new Pacient()
                {
                    EMSO = response.Appointment.PatientUniqueIdentifier,
                    ZZZSId = response.Appointment.PatientInsuranceIdentifier,
                    Naslov = new Naslov()
                    {
                        Ulica = response.Appointment.StreetName,
                        HisnaStevilka = response.Appointment.StreetNumber,
                        Posta = new Posta() { Naziv = response.Appointment.CityName, Sifra = response.Appointment.CityPostalCode },
                        SifraObcine = response.Appointment.DistrictCode
                    },
                    Email = response.Appointment.PatientEmail,
                    TelefonskeStevilke = new TelefonskaStevilka[]
                    {
                        new TelefonskaStevilka() { Stevilka=response.Appointment.PatientPhone, TipTelefona=S24TipTelefona.Telefon},
                    },
                    Ime = response.Appointment.PatientNameAndSurname
                };
                // Datum becomes DateTime.MinValue both when the date is not specified and when it
                // is specified but null. Otherwise it takes the value.
                rezerviranTermin.Datum = response.Appointment.AppointmentDateTimeSpecified ? (response.Appointment.AppointmentDateTime == null ? DateTime.MinValue : response.Appointment.AppointmentDateTime.Value) : DateTime.MinValue;
                // The flag follows AppointmentDateTimeSpecified alone, so a specified but null
                // date gives DatumDolocen true with Datum at MinValue.
                rezerviranTermin.DatumDolocen = response.Appointment.AppointmentDateTimeSpecified;
                rezerviranTermin.NazivStoritve = response.Appointment.MedicalProcedureName;
                rezerviranTermin.Opombe = response.Appointment.MedicalFacilityNotes;
                rezerviranTermin.Status = response.Appointment.ResponseCode.GetXmlValue<S23StatusTermina>();
                rezerviranTermin.IdTermina = response.Appointment.AppointmentUniqueIdentifier;
                rezerviranTermin.napotnicaId = response.Appointment.ReferralUniqueIdentifier;
                rezerviranTermin.Nujnost = S22StopnjaNujnosti.Redno; //ni podatka vrnjenega iz storitve!!
            }

            return rezerviranTermin;
        }

        #endregion

        #region 1.8 Rezervirani termini za pacienta

        /// <summary>
        /// List form of ParseGetAppointmentResponse with the same field mapping. Failure or a
        /// missing list gives an empty array instead of null. Each patient gets two phone entries
        /// here, landline then mobile, even when either number is empty.
        /// </summary>
        internal static RezerviranTermin[] ParseGetAppointmentsForPatientResponse(string result)
        {
            List<RezerviranTermin> rezerviraniTermini = new List<RezerviranTermin>();
            GetAppointmentsForPatientResponse response = SerializationHelper.Deserialize<GetAppointmentsForPatientResponse>(result);
            if (response != null && response.IsSuccessful && response.Appointments != null)
            {
                foreach (AppointmentSummary appointment in response.Appointments)
                {
                    // A new RezerviranTermin is made for each appointment, so no entry shares
                    // Institucija, Pisarna or Pacient objects with another.
                    RezerviranTermin rezerviranTermin;
                    rezerviranTermin = new RezerviranTermin();
                    rezerviranTermin.Institucija = new Institucija()
                    {
                        Naziv = appointment.MedicalFacilityName,
                        Naslov = new Naslov() { Ulica = appointment.MedicalFacilityAddress },
                        SpletnaStranURL = appointment.MedicalFacilityWebAddress,
                        Telefon = appointment.MedicalFacilityPhone
                    };
                    rezerviranTermin.Pisarna = new Pisarna()
                    {
                        EMail = appointment.MedicalFacilityEMail,
                        Fax = appointment.MedicalFacilityFax,
                        Phone = appointment.MedicalFacilityPhone
                    };
                    rezerviranTermin.Pacient = new Pacient()
                    {
                        EMSO = appointment.PatientUniqueIdentifier,
                        ZZZSId = appointment.PatientInsuranceIdentifier,
                        Naslov = new Naslov()
                        {
                            Ulica = appointment.StreetName,
                            HisnaStevilka = appointment.StreetNumber,
                            SifraObcine = appointment.DistrictCode,
                            Posta = new Posta() { Naziv = appointment.CityName, Sifra = appointment.CityPostalCode }
                        },
                        Email = appointment.PatientEmail,
                        TelefonskeStevilke = new TelefonskaStevilka[]
                        {
                            new TelefonskaStevilka() { Stevilka=appointment.PatientPhone, TipTelefona=S24TipTelefona.Telefon},
                            new TelefonskaStevilka() { Stevilka=appointment.PatientMobile, TipTelefona=S24TipTelefona.MobilniTelefon},
                        },
                        Ime = appointment.PatientNameAndSurname
                    };
                    // Same date rule as the single-appointment parser: unspecified or null dates
                    // become DateTime.MinValue.
                    rezerviranTermin.Datum = appointment.AppointmentDateTimeSpecified ? (appointment.AppointmentDateTime == null ? DateTime.MinValue : appointment.AppointmentDateTime.Value) : DateTime.MinValue;
                    rezerviranTermin.DatumDolocen = appointment.AppointmentDateTimeSpecified;
                    rezerviranTermin.NazivStoritve = appointment.MedicalProcedureName;
                    rezerviranTermin.Opombe = appointment.MedicalFacilityNotes;
                    rezerviranTermin.Status = appointment.ResponseCode.GetXmlValue<S23StatusTermina>();
                    rezerviranTermin.IdTermina = appointment.AppointmentUniqueIdentifier;
                    rezerviranTermin.napotnicaId = appointment.ReferralUniqueIdentifier;
                    rezerviranTermin.Nujnost = S22StopnjaNujnosti.Redno; //ni podatka vrnjenega iz storitve!!

                    rezerviraniTermini.Add(rezerviranTermin);
                }
            }

            return rezerviraniTermini.ToArray();
        }

        #endregion

        #region 1.9 Prestavitev rezerviranega termina

        /// <summary>
        /// Builds a reschedule message. Only IdTermina is read from the old appointment, while
        /// date, status, urgency and notes come from the new one. The new appointment's Pacient is
        /// required because office notes and site description are read from it. This request
        /// carries no API key or provider index.
        /// </summary>
        internal static string CreateAppointmentRescheduledV2Message(RezerviranTermin rezerviranTermin, RezerviranTermin novRezerviranTermin, S38ZeljePacienta zahtevaPacienta, S39MedicinskoPogojeno medicinskoPogojeno)
        {
            if (rezerviranTermin == null) throw new SplosnaIzjema("Za prestavitev termina je potrebno navesti podatke o rezerviranem terminu.");
            if (novRezerviranTermin == null) throw new SplosnaIzjema("Za prestavitev termina je potrebno navesti podatke o novem rezerviranem terminu.");
            if (novRezerviranTermin.Pacient == null) throw new SplosnaIzjema("Za prestavitev terminaje potrebno navesti podatke o pisarni i lokaciji na pacientu.");
            
            AppointmentRescheduledV2Request request = new AppointmentRescheduledV2Request();
            request.AppointmentUniqueIdentifier = rezerviranTermin.IdTermina;
            request.NewAppointmentDate = novRezerviranTermin.Datum;
            // The new date counts as specified only when it differs from default(DateTime), which
            // is DateTime.MinValue. A date the parsers above set to MinValue because it was
            // unknown is therefore sent as not specified.
            request.NewAppointmentDateSpecified = novRezerviranTermin.Datum != default(DateTime);
            // NiDoloceno on either enum becomes a null code, and any other value is sent as its
            // XML code.
            request.RequestedByPatientCode = zahtevaPacienta == S38ZeljePacienta.NiDoloceno ? null : zahtevaPacienta.GetXmlValue();
            request.MedicallyConditionedCode = medicinskoPogojeno == S39MedicinskoPogojeno.NiDoloceno ? null : medicinskoPogojeno.GetXmlValue();
            request.ResponseCode = novRezerviranTermin.Status.GetXmlValue();
            request.UrgencyTypeCode = ((int)novRezerviranTermin.Nujnost).ToString();
            request.OfficeNotes = novRezerviranTermin.Pacient.PisarnaOpombe;
            request.SiteDescription = novRezerviranTermin.Pacient.LokacijaOpis;
            request.MedicalFacilityNotes = novRezerviranTermin.Opombe;

            string message = SerializationHelper.Serialize(request);
            return message;
        }

        #endregion

        #endregion

        #region 2. obveznji del

        #endregion



        #region Tools

        /// <summary>
        /// Converts a code from a reply into TEnum, or returns defaultValue when the code is empty
        /// or not defined. "2" is parsed to int 2, checked with IsDefined and then parsed by
        /// Enum.Parse. A name such as "Redno" is checked as a case-sensitive name. Undefined "9"
        /// and null both give defaultValue. The numeric path relies on TEnum having int as its
        /// underlying type, since Enum.IsDefined throws when the value's type does not match.
        /// </summary>
        private static TEnum ToEnum<TEnum>(string strEnumValue, TEnum defaultValue)
        {
            int numericValue;
            object value;

            // Picks what IsDefined will check: a number when the text parses as int, otherwise the
            // text itself as a member name.
            if (int.TryParse(strEnumValue, out numericValue))
                value = numericValue;
            else
                value = strEnumValue;

            // The empty check comes first and short-circuits, so a null string never reaches
            // Enum.IsDefined or Enum.Parse, which both throw on null.
            if (string.IsNullOrEmpty(strEnumValue) || !Enum.IsDefined(typeof(TEnum), value))
            {
                return defaultValue;
            }
            // Parses the original text, not numericValue. Enum.Parse takes both forms, and the
            // IsDefined check above ensures it names or numbers a defined member.
            return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
        }

        #endregion
    }
}
