// Stand-in for SharpKml (not served here): a KML document, its root element saved as and read
// from UTF-8 KML text.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    public sealed class KmlFile
    {
        readonly bool m_indent;

        KmlFile(Element root, bool indent)
        {
            Root = root;
            m_indent = indent;
        }

        /// <summary>The root element, null when the document's root is not a known KML element.</summary>
        public Element Root { get; }

        /// <param name="root">The root element, usually a <see cref="Kml"/>.</param>
        /// <param name="indent">Whether <see cref="Save"/> writes one element a line, indented.</param>
        public static KmlFile Create(Element root, bool indent)
        {
            return new KmlFile(root, indent);
        }

        /// <summary>Writes the KML text to the stream, which is left open.</summary>
        public void Save(Stream stream)
        {
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = m_indent, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                new XDocument(Root.ToXml()).Save(writer);
            }
        }

        internal static KmlFile Load(Stream stream)
        {
            return new KmlFile(Element.Parse(XDocument.Load(stream).Root), true);
        }
    }
}
