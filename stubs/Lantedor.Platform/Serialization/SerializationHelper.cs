// Stand-in for the host's Lantedor.Serialization.SerializationHelper; the host is not shipped.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Serialization
{
    /// <summary>
    /// XML serialization helpers.
    /// </summary>
    public static class SerializationHelper
    {
        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes the object as XML without indentation or namespace declarations.
        /// </summary>
        public static string SerializeToCompactXml(object value, Type type, bool omitXmlDeclaration)
        {
            var settings = new XmlWriterSettings { Indent = false, OmitXmlDeclaration = omitXmlDeclaration };
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    new XmlSerializer(type).Serialize(writer, value, namespaces);
                }

                return text.ToString();
            }
        }
    }
}
