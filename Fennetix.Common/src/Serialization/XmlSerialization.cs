/*
 * Builds an XmlSerializer for the declared type T and writes into a StringWriter, whose UTF-16
 * encoding is what the XML declaration states.
 */
using System.IO;
using System.Xml.Serialization;

namespace Fennetix.Common.Serialization
{
    public static class XmlSerialization
    {
        public static string Serialize<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
