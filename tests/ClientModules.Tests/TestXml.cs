using System.IO;
using System.Xml.Serialization;

namespace ClientModules.Tests
{
    /// <summary>
    /// Writes a value with the XmlSerializer and reads it back, as a task's criteria are saved and loaded.
    /// </summary>
    internal static class TestXml
    {
        public static T RoundTrip<T>(T criteria, out string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, criteria);
                xml = writer.ToString();
            }

            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
