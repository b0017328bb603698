// Stand-in for SharpKml (not served here): a KMZ package, a zip archive whose first .kml entry is
// the default KML document. Open also takes plain KML text.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SharpKml.Engine
{
    public sealed class KmzFile
    {
        const string DefaultEntryName = "doc.kml";

        readonly KmlFile m_defaultKmlFile;

        KmzFile(KmlFile defaultKmlFile)
        {
            m_defaultKmlFile = defaultKmlFile;
        }

        public static KmzFile Create(KmlFile kmlFile)
        {
            return new KmzFile(kmlFile);
        }

        /// <summary>Reads a KMZ archive, or KML text when the stream is not a zip archive.</summary>
        public static KmzFile Open(Stream stream)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;

            // A zip archive starts with the local file header signature "PK\x03\x04".
            byte[] buffer = data.GetBuffer();
            if (data.Length < 4 || buffer[0] != 'P' || buffer[1] != 'K' || buffer[2] != 3 || buffer[3] != 4)
            {
                return new KmzFile(KmlFile.Load(data));
            }

            using (var archive = new ZipArchive(data, ZipArchiveMode.Read))
            {
                ZipArchiveEntry entry = archive.Entries.FirstOrDefault(e => e.FullName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    return new KmzFile(null);
                }

                using (Stream entryStream = entry.Open())
                {
                    return new KmzFile(KmlFile.Load(entryStream));
                }
            }
        }

        /// <summary>The default KML document, null when the archive holds none.</summary>
        public KmlFile GetDefaultKmlFile()
        {
            return m_defaultKmlFile;
        }

        /// <summary>Writes the archive, with the KML document as doc.kml, to the stream, which is left open.</summary>
        public void Save(Stream stream)
        {
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (Stream entryStream = archive.CreateEntry(DefaultEntryName).Open())
            {
                m_defaultKmlFile.Save(entryStream);
            }
        }
    }
}
