/*
 * Maps model objects to and from HL7 CDA XML by reflection, so that writers and readers share one
 * encoding. Organizer walks an object's public read/write properties. It turns simple values into
 * observations and everything else into nested organizers, each tagged with the property name as
 * its code. Preberi walks the same structure back, matching codes to property names and using
 * Pretvori for each observation value. Datum and Pretvori share one date format, and Observation
 * and Pretvori agree on where each kind of value is stored, so a change on one side must be
 * mirrored on the other.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Documents
{
    /// <summary>
    /// Skupni del pisca in bralca dokumentov HL7 CDA: identifikatorji in zapis podatkov modela.
    /// Vsak objekt modela je organizer (code = ime lastnosti), vsaka enostavna vrednost v njem
    /// observation (code = ime lastnosti, value = vrednost); tako se dokument prebere nazaj cel.
    /// </summary>
    internal static class Cda
    {
        /// <summary>
        /// Every element written or looked up here is qualified with this namespace, so elements in
        /// any other namespace are not found.
        /// </summary>
        public static readonly XNamespace Hl7 = "urn:hl7-org:v3";
        public static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        // Lokalne šifre; korena .19 (paket receptov) in .22 (izdaja zdravil) iščeta podpis in preverjanje podpisa.
        public const string Oid = "1.3.6.1.4.1.19376.1.5.3.4.705.0001";
        public const string OidPaketReceptov = Oid + ".19";
        public const string OidIzdajaZdravila = Oid + ".22";
        public const string OidZZZS = Oid + ".1";
        public const string OidBPI = Oid + ".2";
        public const string OidPolja = Oid + ".100";
        public const string RazlogStornacije = "RazlogStornacije";
        public const string PripravaZdravila = "PripravaZdravila";

        /// <summary>
        /// The format is fourteen digits with no separators, time zone or fractions of a second, so
        /// sub-second parts and DateTime.Kind are lost in a round trip, and ParseExact in Pretvori
        /// rejects any other layout.
        /// </summary>
        private const string FormatDatuma = "yyyyMMddHHmmss";

        public static XElement Code(string code)
        {
            // Every code written through here carries the same code system, so the code alone
            // identifies a property, a section or a root type.
            return new XElement(Hl7 + "code", new XAttribute("code", code), new XAttribute("codeSystem", OidPolja));
        }

        public static string GetCode(XElement element)
        {
            // Only the direct child code element is read; the result is null when the element has
            // no code or the code has no code attribute.
            return (string)element.Element(Hl7 + "code")?.Attribute("code");
        }

        public static string Datum(DateTime datum)
        {
            return datum.ToString(FormatDatuma, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Lastnosti, ki se zapišejo v dokument. DelovniPodatki vodi register in niso del dokumenta.
        /// </summary>
        private static IEnumerable<PropertyInfo> Polja(Type tip)
        {
            // The written order is that of GetProperties. Read-only properties, indexers and
            // DelovniPodatki are excluded, so Preberi can set every property it finds.
            return tip.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.PropertyType != typeof(DelovniPodatki));
        }

        private static bool Enostaven(Type tip)
        {
            // Nullable values arrive boxed as their underlying type, so an int? counts as simple
            // here; any other type, including non-array collections, becomes a nested organizer.
            return tip == typeof(string) || tip.IsPrimitive || tip.IsEnum || tip == typeof(decimal) || tip == typeof(DateTime);
        }

        public static XElement Organizer(string code, object objekt, Action<object, XElement> dodatno = null)
        {
            var organizer = new XElement(Hl7 + "organizer", new XAttribute("classCode", "CLUSTER"), new XAttribute("moodCode", "EVN"),
                Code(code), new XElement(Hl7 + "statusCode", new XAttribute("code", "completed")));

            foreach (var polje in Polja(objekt.GetType()))
            {
                object vrednost = polje.GetValue(objekt, null);
                // An array adds one component per element, all with the same code, and Preberi
                // collects them back into an array; a single value is wrapped so both cases share
                // the loop.
                var vrednosti = vrednost is Array ? ((Array)vrednost).Cast<object>() : new[] { vrednost };
                // Null values and null array elements are written as nothing, so after reading
                // they keep whatever the constructor set.
                foreach (var v in vrednosti.Where(v => v != null))
                {
                    // The nested organizer receives the same dodatno callback, so the callback can
                    // act on objects at any depth.
                    organizer.Add(new XElement(Hl7 + "component", Enostaven(v.GetType()) ? Observation(polje.Name, v) : Organizer(polje.Name, v, dodatno)));
                }
            }

            // The callback runs after all property components, so anything it adds follows them;
            // Preberi skips such components unless a property has the same name.
            dodatno?.Invoke(objekt, organizer);
            return organizer;
        }

        public static XElement Observation(string code, object vrednost)
        {
            XElement value;
            // ST keeps the string as element text, unlike every other type, which is why Pretvori
            // reads Value for strings and an attribute otherwise.
            if (vrednost is string)
                value = new XElement(Hl7 + "value", new XAttribute(Xsi + "type", "ST"), vrednost);
            else if (vrednost is System.Enum)
                value = new XElement(Hl7 + "value", new XAttribute(Xsi + "type", "CV"), new XAttribute("code", vrednost), new XAttribute("codeSystem", OidPolja),
                    new XAttribute("displayName", ((System.Enum)vrednost).GetDescription()));
            else if (vrednost is DateTime)
                value = new XElement(Hl7 + "value", new XAttribute(Xsi + "type", "TS"), new XAttribute("value", Datum((DateTime)vrednost)));
            else
                value = new XElement(Hl7 + "value", new XAttribute(Xsi + "type", vrednost is bool ? "BL" : vrednost is decimal ? "REAL" : "INT"),
                    new XAttribute("value", Convert.ToString(vrednost, CultureInfo.InvariantCulture).ToLowerInvariant()));

            return new XElement(Hl7 + "observation", new XAttribute("classCode", "OBS"), new XAttribute("moodCode", "EVN"), Code(code), value);
        }

        /// <summary>
        /// Vrednost observationa s šifro code, ki je neposredno v organizerju, ali null.
        /// </summary>
        public static XElement Vrednost(XElement organizer, string code)
        {
            // Only observations that are direct components are searched, not nested organizers,
            // and the value element of the first match is returned.
            return organizer.Elements(Hl7 + "component").Elements(Hl7 + "observation")
                .Where(o => GetCode(o) == code).Select(o => o.Element(Hl7 + "value")).FirstOrDefault();
        }

        /// <summary>
        /// Napolni objekt iz organizerja; komponente, ki jim ne ustreza nobena lastnost, preskoči.
        /// ustvari naredi objekt za vgnezdeni organizer (privzeto s konstruktorjem brez parametrov).
        /// </summary>
        public static object Preberi(XElement organizer, object objekt, Func<Type, XElement, object> ustvari)
        {
            // Property names are unique within a type, so each component code matches at most one
            // property.
            var polja = Polja(objekt.GetType()).ToDictionary(p => p.Name);
            // Array properties are collected here and assigned only after all components are seen,
            // because their elements arrive as separate components.
            var tabele = new Dictionary<PropertyInfo, List<object>>();

            foreach (var element in organizer.Elements(Hl7 + "component").Elements())
            {
                PropertyInfo polje;
                // A component without a code maps to an empty name, which matches no property, so
                // it is skipped like an unknown code.
                if (!polja.TryGetValue(GetCode(element) ?? string.Empty, out polje))
                    continue;

                Type tip = polje.PropertyType.IsArray ? polje.PropertyType.GetElementType() : polje.PropertyType;
                // Nullable properties are converted as their underlying type, so an int?
                // observation is read as int.
                tip = Nullable.GetUnderlyingType(tip) ?? tip;
                // Any component that is not an observation is treated as a nested organizer:
                // ustvari makes its instance and the recursion fills it.
                object vrednost = element.Name == Hl7 + "observation"
                    ? Pretvori(element.Element(Hl7 + "value"), tip)
                    : Preberi(element, ustvari(tip, element), ustvari);

                if (polje.PropertyType.IsArray)
                {
                    if (!tabele.ContainsKey(polje))
                        tabele[polje] = new List<object>();
                    tabele[polje].Add(vrednost);
                }
                else
                {
                    // When a non-array property's code repeats, each component overwrites the
                    // earlier value, so the last one wins.
                    polje.SetValue(objekt, vrednost, null);
                }
            }

            foreach (var tabela in tabele)
            {
                // The typed array keeps document order, and Array.Copy unboxes value-type elements
                // from the object array. Array properties with no components are left untouched.
                Array array = Array.CreateInstance(tabela.Key.PropertyType.GetElementType(), tabela.Value.Count);
                Array.Copy(tabela.Value.ToArray(), array, array.Length);
                tabela.Key.SetValue(objekt, array, null);
            }

            return objekt;
        }

        public static object Pretvori(XElement value, Type tip)
        {
            if (tip == typeof(string))
                return value.Value;
            // Enum.Parse throws when the code attribute is missing or names no member.
            if (tip.IsEnum)
                return System.Enum.Parse(tip, (string)value.Attribute("code"));
            if (tip == typeof(DateTime))
                return DateTime.ParseExact((string)value.Attribute("value"), FormatDatuma, CultureInfo.InvariantCulture);
            // This path covers bool, decimal and integer types; the value attribute must be in
            // invariant format, such as "12.50" or "true".
            return Convert.ChangeType((string)value.Attribute("value"), tip, CultureInfo.InvariantCulture);
        }
    }
}
