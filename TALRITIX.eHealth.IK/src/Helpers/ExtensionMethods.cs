using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml.Serialization;
using log4net;
using TALRITIX.eHealth.IK.Model.Attributes;
using TALRITIX.eHealth.IK.Model.Izjeme;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Razširitvene metode knjižnice.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Vrednost atributa XmlValue člena naštevnega tipa; člen brez atributa da svoje ime.
        /// </summary>
        public static string GetXmlValue(this System.Enum value)
        {
            var attribute = GetAttribute<XmlValueAttribute>(value);
            return attribute != null ? attribute.Value : value.ToString();
        }

        /// <summary>
        /// Vrednost člena, kot jo prenašajo oddaljeni klici (enako kot GetXmlValue).
        /// </summary>
        public static string GetValue(this System.Enum value)
        {
            return value.GetXmlValue();
        }

        /// <summary>
        /// Opis (atribut Description) člena naštevnega tipa; člen brez opisa da svoje ime.
        /// </summary>
        public static string GetDescription(this System.Enum value)
        {
            var attribute = GetAttribute<DescriptionAttribute>(value);
            return attribute != null ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// Prvi člen naštevnega tipa T, katerega vrednost XmlValue je enaka nizu; sicer privzeta vrednost T.
        /// </summary>
        public static T GetXmlValue<T>(this string value) where T : struct
        {
            return System.Enum.GetValues(typeof(T)).Cast<T>().FirstOrDefault(e => ((System.Enum)(object)e).GetXmlValue() == value);
        }

        /// <summary>
        /// Ime člena v XML (atribut XmlEnum), kot ga uporabljajo sporočila storitev; člen brez atributa da svoje ime.
        /// </summary>
        public static string GetXmlEnumAttribute(this System.Enum value)
        {
            var attribute = GetAttribute<XmlEnumAttribute>(value);
            return attribute != null ? attribute.Name : value.ToString();
        }

        /// <summary>
        /// Člen naštevnega tipa T sporočila storitve, katerega ime v XML (XmlEnum) je enako nizu.
        /// </summary>
        public static T GetXmlEnumAttributeValue<T>(this string value) where T : struct
        {
            return System.Enum.GetValues(typeof(T)).Cast<T>().First(e => ((System.Enum)(object)e).GetXmlEnumAttribute() == value);
        }

        /// <summary>
        /// Člen naštevnega tipa T z imenom, enakim nizu; sicer podana privzeta vrednost.
        /// </summary>
        public static T EnumTryParseByStringValue<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            return !string.IsNullOrEmpty(value) && System.Enum.TryParse(value, out result) && System.Enum.IsDefined(typeof(T), result) ? result : defaultValue;
        }

        /// <summary>
        /// Člen naštevnega tipa T s številsko vrednostjo iz niza (npr. "2"); sicer podana privzeta vrednost.
        /// </summary>
        public static T EnumTryParseByIntegerStringValue<T>(this string value, T defaultValue) where T : struct
        {
            int number;
            return int.TryParse(value, out number) && System.Enum.IsDefined(typeof(T), number) ? (T)System.Enum.ToObject(typeof(T), number) : defaultValue;
        }

        private static T GetAttribute<T>(System.Enum value) where T : Attribute
        {
            var field = value.GetType().GetField(value.ToString());
            return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
        }

        /// <summary>
        /// Sporočila izjeme in vseh njenih notranjih izjem.
        /// </summary>
        public static IEnumerable<string> GetExceptionDetailsList(this Exception exception)
        {
            for (var e = exception; e != null; e = e.InnerException)
            {
                yield return e.GetType().FullName + ": " + e.Message;
            }
        }

        /// <summary>
        /// Zapiše izjemo v dnevnik (kot opozorilo ali kot napako).
        /// </summary>
        public static void LogExceptionDetails(this Exception exception, ILog log = null, bool isWarning = false)
        {
            log = log ?? Logger.GetLogger(typeof(ExtensionMethods));
            var details = string.Join(Environment.NewLine, exception.GetExceptionDetailsList().ToArray());
            if (isWarning)
            {
                log.Warn(details);
            }
            else
            {
                log.Error(details, exception);
            }
        }

        /// <summary>
        /// Niz kot tok (UTF-8).
        /// </summary>
        public static Stream GetStream(this string value)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Besedilo (UTF-8), zakodirano v nizu Base64; brez niza (npr. brez vrnjenega podpisa) null.
        /// </summary>
        public static string FromBase64String(this string value)
        {
            return value == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }

        /// <summary>
        /// Izračuna podpis. Kadar ključ sam zahteva PIN (pinProtected), je uporabnikov preklic vnosa PIN-a
        /// SplosnaIzjema s kodo "SignatureCanceled".
        /// </summary>
        public static void TryComputeSignature(this SignedXml signedXml, bool pinProtected = true)
        {
            try
            {
                signedXml.ComputeSignature();
            }
            catch (CryptographicException e) when (pinProtected && (e.HResult == unchecked((int)0x8010006E) || e.HResult == unchecked((int)0x800704C7)))
            {
                throw new SplosnaIzjema("Podpisovanje je preklicano.", e, "SignatureCanceled");
            }
        }
    }
}
