// Stand-in for the host's Lantedor.Mapping.Wkt.Serialization.WktSerializer; the host is not shipped.
using System;
using System.Globalization;
using System.Linq;

namespace Lantedor.Mapping.Wkt.Serialization
{
    /// <summary>
    /// Writes and reads geometries as well-known text.
    /// </summary>
    public class WktSerializer
    {
        /// <summary>Writes a polygon or a multi-polygon as well-known text.</summary>
        public string Serialize(Geometry geometry)
        {
            switch (geometry)
            {
                case Polygon polygon:
                    return "POLYGON " + WritePolygon(polygon);
                case MultiPolygon multiPolygon:
                    return "MULTIPOLYGON " + (multiPolygon.Geometries.Count == 0 ? "EMPTY" : "(" + string.Join(", ", multiPolygon.Geometries.Select(WritePolygon)) + ")");
                default:
                    throw new NotSupportedException("Only polygons and multi-polygons are written.");
            }
        }

        /// <summary>Reads a polygon or a multi-polygon from well-known text.</summary>
        public Geometry Deserialize(string text)
        {
            var reader = new Reader(text ?? throw new ArgumentNullException(nameof(text)));
            Geometry geometry;
            string tag = reader.Word();
            if (tag == "POLYGON")
            {
                geometry = ReadPolygon(reader);
            }
            else if (tag == "MULTIPOLYGON")
            {
                var multiPolygon = new MultiPolygon();
                if (reader.OpenOrEmpty())
                {
                    do
                    {
                        multiPolygon.Geometries.Add(ReadPolygon(reader));
                    }
                    while (reader.TryChar(','));
                    reader.Expect(')');
                }

                geometry = multiPolygon;
            }
            else
            {
                throw new FormatException($"Unsupported geometry '{tag}'.");
            }

            reader.ExpectEnd();
            return geometry;
        }

        private static string WritePolygon(Polygon polygon)
        {
            if (polygon.ExteriorRing.Points.Count == 0)
            {
                return "EMPTY";
            }

            return "((" + string.Join(", ", polygon.ExteriorRing.Points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R}", p.X.GetValueOrDefault(), p.Y.GetValueOrDefault()))) + "))";
        }

        private static Polygon ReadPolygon(Reader reader)
        {
            var polygon = new Polygon();
            if (reader.OpenOrEmpty())
            {
                reader.Expect('(');
                do
                {
                    polygon.ExteriorRing.Points.Add(new Point(reader.Number(), reader.Number()));
                }
                while (reader.TryChar(','));
                reader.Expect(')');
                if (reader.TryChar(','))
                {
                    throw new FormatException("Interior rings are not supported.");
                }

                reader.Expect(')');
            }

            return polygon;
        }

        /// <summary>Walks the text token by token.</summary>
        private sealed class Reader
        {
            private readonly string m_text;
            private int m_position;

            public Reader(string text)
            {
                m_text = text;
            }

            public string Word()
            {
                int start = Skip();
                while (m_position < m_text.Length && char.IsLetter(m_text[m_position]))
                {
                    m_position++;
                }

                return m_text.Substring(start, m_position - start).ToUpperInvariant();
            }

            public double Number()
            {
                int start = Skip();
                while (m_position < m_text.Length && "+-.0123456789eE".IndexOf(m_text[m_position]) >= 0)
                {
                    m_position++;
                }

                return double.Parse(m_text.Substring(start, m_position - start), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            public bool TryChar(char c)
            {
                Skip();
                if (m_position < m_text.Length && m_text[m_position] == c)
                {
                    m_position++;
                    return true;
                }

                return false;
            }

            public void Expect(char c)
            {
                if (!TryChar(c))
                {
                    throw new FormatException($"'{c}' expected at {m_position}.");
                }
            }

            /// <summary>True after an opening parenthesis, false after EMPTY.</summary>
            public bool OpenOrEmpty()
            {
                if (TryChar('('))
                {
                    return true;
                }

                if (Word() != "EMPTY")
                {
                    throw new FormatException($"'(' or EMPTY expected at {m_position}.");
                }

                return false;
            }

            public void ExpectEnd()
            {
                if (Skip() != m_text.Length)
                {
                    throw new FormatException($"Unexpected text at {m_position}.");
                }
            }

            private int Skip()
            {
                while (m_position < m_text.Length && char.IsWhiteSpace(m_text[m_position]))
                {
                    m_position++;
                }

                return m_position;
            }
        }
    }
}
