// Stand-in for the host's Lantedor.Sentinel.DataModel.XmlBusinessObjects.XmlBusinessObjectBase; the host is not shipped.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.DataModel.XmlBusinessObjects
{
    public abstract class XmlBusinessObjectBase
    {
        /// <summary>
        /// Reads an object of the given type from its XML.
        /// </summary>
        public static object Deserialize(string xml, Type type, bool throwOnError)
        {
            using (var reader = new StringReader(xml))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
