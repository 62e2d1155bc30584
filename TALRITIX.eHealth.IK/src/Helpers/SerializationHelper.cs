/*
 * Round-trips library objects through XML text with XmlSerializer, using in-memory string writers
 * and readers.
 */
using System.IO;
using System.Xml.Serialization;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// XML (de)serializacija objektov knjižnice z XmlSerializer.
    /// </summary>
    public static class SerializationHelper
    {
        public static string Serialize<T>(T value)
        {
            // Serializing by the runtime type keeps the members of a derived object; a null value
            // falls back to the declared type T.
            var serializer = new XmlSerializer(value == null ? typeof(T) : value.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // Reading always uses T, so the XML's root must match what T's serializer expects.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
