/*
 * Tests map geometry and map data serialization that need no WPF window. It covers Segment
 * intersection, equality and rotation, LocationCriteria regions stored as WKT text, polygons
 * written to KML and KMZ files and parsed back, and map object XML. The private helpers at the end
 * build fixtures and flatten each polygon's exterior ring into an "x y;x y" string, so a whole
 * ring compares in one assertion. The KML test writes into a fresh temp folder, deletes it in a
 * finally block, and reaches KmlHelper's non-public static parsers by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Maps.Filters;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Kml;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Utils;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Moq;
using Xunit;
using Wkt = Lantedor.Mapping.Wkt;

namespace ClientModules.Tests
{
    /// <summary>
    /// 007's logic that loads under Mono without WPF: segments, the location criteria's saved regions, polygons to
    /// KML/KMZ and back, the map objects' XML.
    /// </summary>
    public class MapsTests
    {
        [Fact]
        public void Segments_IntersectWhereTheirLinesMeetWithinBoth()
        {
            // The diagonal y = x runs from (0,0) to (2,2). Each crossing segment below
            // (anti-diagonal y = 2 - x, vertical x = 1, horizontal y = 1) meets it at (1,1), a
            // point inside both segments.
            var diagonal = new Segment(new Point(0, 0), new Point(2, 2));
            AssertIntersection(diagonal, new Segment(new Point(0, 2), new Point(2, 0)), new Point(1, 1));
            AssertIntersection(diagonal, new Segment(new Point(1, -1), new Point(1, 3)), new Point(1, 1));
            AssertIntersection(diagonal, new Segment(new Point(0, 1), new Point(4, 1)), new Point(1, 1));

            // The meeting point (2,2) is the diagonal's own end, but this segment spans x from 3
            // to 4 only, so the point lies outside it and no intersection is expected.
            Assert.False(diagonal.Intersects(new Segment(new Point(4, 0), new Point(3, 1))));   // lines meet at (2, 2)
            Assert.False(diagonal.Intersects(new Segment(new Point(0, 1), new Point(1, 2))));   // parallel
        }

        [Fact]
        public void Segments_OnOneLineAreEqualAndDoNotIntersect()
        {
            var segment = new Segment(new Point(0, 0), new Point(2, 2));
            var sameLine = new Segment(new Point(1, 1), new Point(3, 3));
            // (1,1)-(3,3) has different endpoints but lies on the same line y = x, and the test
            // expects == and Equals to report the two as equal.
            Assert.True(segment == sameLine);
            Assert.True(segment.Equals(sameLine));
            // The segments overlap from (1,1) to (2,2), yet collinear segments are expected to
            // report no intersection.
            Assert.False(segment.Intersects(sameLine));
            // (0,1)-(2,3) is parallel to y = x but shifted up by one, so it lies on a different
            // line and is unequal.
            Assert.True(segment != new Segment(new Point(0, 1), new Point(2, 3)));
        }

        [Fact]
        public void Segment_RotatesAroundItsStart_AndItsLineFollows()
        {
            var segment = new Segment(new Point(0, 0), new Point(2, 0));
            var horizontal = new Segment(new Point(0, 1), new Point(2, 1));
            // A segment along +X is expected to be 90 degrees from the vertical axis. The third
            // argument rounds both doubles to 9 decimal places before comparing.
            Assert.Equal(90, segment.GetRotationFromVerticalAxis(), 9);
            // Both segments are horizontal, at y = 0 and y = 1, so they cannot meet.
            Assert.False(segment.Intersects(horizontal));

            // The rotation pivots on PointA (0,0), so the end (2,0) moves to (2·cos 45°, 2·sin
            // 45°) = (√2, √2). An angle of -45 therefore turns the segment toward +Y here.
            segment.Rotate(-45);

            Assert.Equal(Math.Sqrt(2), segment.PointB.X, 9);
            Assert.Equal(Math.Sqrt(2), segment.PointB.Y, 9);
            Assert.Equal(2, segment.GetLength(), 9);
            // After the turn the segment is at 45 degrees from vertical, while its length stays 2.
            Assert.Equal(45, segment.GetRotationFromVerticalAxis(), 9);
            // The segment now lies on y = x from 0 to √2 ≈ 1.414. It crosses y = 1 at (1,1), which
            // falls within both segments.
            AssertIntersection(segment, horizontal, new Point(1, 1));
        }

        [Fact]
        public void LocationCriteria_KeepsItsRegionsThroughXml()
        {
            // Two closed rings, based at 0 and at 10, with IsInverted set, saved and reloaded
            // through the XmlSerializer.
            var criteria = new LocationCriteria
            {
                IsInverted = true,
                Regions = new List<Wkt.Polygon> { WktSquare(0), WktSquare(10) },
            };
            var read = TestXml.RoundTrip(criteria, out _);

            // The region list is stored in SerializedRegions as one WKT MULTIPOLYGON text.
            Assert.StartsWith("MULTIPOLYGON", read.SerializedRegions);
            Assert.True(read.IsInverted);
            // Both rings must come back unchanged and in their original order.
            Assert.Equal(new[] { RingOf(WktSquare(0)), RingOf(WktSquare(10)) }, read.Regions.Select(RingOf));
            // Building a new LocationCriteria from the read one is expected to carry both regions
            // over.
            Assert.Equal(2, new LocationCriteria(read).Regions.Count);
        }

        [Fact]
        public void LocationCriteria_ReadsOnePolygon_AndNoRegionsFromBadText()
        {
            // A lone POLYGON is also accepted and yields exactly one region, with its points in
            // order.
            var criteria = new LocationCriteria { SerializedRegions = "POLYGON ((1 2, 3 4, 5 6, 1 2))" };
            Assert.Equal("1 2;3 4;5 6;1 2", RingOf(criteria.Regions.Single()));

            // Truncated WKT and null text are both expected to yield an empty region list rather
            // than an exception.
            criteria.SerializedRegions = "POLYGON ((1 2, 3";
            Assert.Empty(criteria.Regions);
            criteria.SerializedRegions = null;
            Assert.Empty(criteria.Regions);
        }

        [Fact]
        public void PolygonsExportedToKmlOrKmz_ImportBackAsTheSameRegions()
        {
            // Each Region is a triangle anchored at a longitude/latitude corner. Exporting both
            // gives one KML document.
            var kml = KmlConverter.ExportToKml(new[] { Region(-73.5, 45.5), Region(2.25, 48.75) });
            // A GUID in "N" format (32 hex digits) gives a folder name that no other run shares.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string kmlPath = Path.Combine(folder, "regions.kml");
                string kmzPath = Path.Combine(folder, "regions.kmz");
                // The using blocks close each file before the parsers open it.
                using (var stream = File.Create(kmlPath))
                {
                    kml.Save(stream);
                }

                using (var stream = File.Create(kmzPath))
                {
                    // SharpKml's KmzFile.Create packs the same KML document into a KMZ archive.
                    SharpKml.Engine.KmzFile.Create(kml).Save(stream);
                }

                // Each ring keeps the exported point order. For example, corner (-73.5, 45.5)
                // gives -72.5 45.5, then -72.5 46.5, then closes on its start. This shows X holds
                // the longitude after import.
                var expected = new[] { "-73.5 45.5;-72.5 45.5;-72.5 46.5;-73.5 45.5", "2.25 48.75;3.25 48.75;3.25 49.75;2.25 48.75" };
                // Each file kind goes through its own non-public parser, and both must give
                // identical rings.
                Assert.Equal(expected, ImportThroughKmlHelper("ParseKmlImport", kmlPath));
                Assert.Equal(expected, ImportThroughKmlHelper("ParseKmzImport", kmzPath));
                Assert.Equal(2, KmlConverter.ImportKml(kmlPath).Count);
            }
            finally
            {
                // The recursive delete sits in finally, so the temp files go away even when an
                // assertion fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void KmlToPolygons_SkipsShortRings_AndRejectsBadCoordinates()
        {
            // Coordinates are "lon,lat[,alt]" tuples separated by spaces or newlines, and altitude
            // is dropped. The three-point ring is kept, while the two-point ring "1,2 3,4" is
            // skipped. The kept ring is not closed by the importer.
            Assert.Equal(new[] { "1 2;3 4;5 6" }, KmlToPolygons("1,2,0 3,4,0\n5,6", "1,2 3,4").Select(RingOf));
            Assert.Empty(KmlToPolygons());
            // A latitude of 91 is outside -90 to 90, so the parse must fail.
            Assert.Throws<InvalidDataException>(() => KmlToPolygons("1,91 3,4 5,6"));
            // A longitude of 181 is outside -180 to 180, so the parse must fail.
            Assert.Throws<InvalidDataException>(() => KmlToPolygons("181,2 3,4 5,6"));
            // The first tuple "1" has no comma, so it is malformed and the parse must fail.
            Assert.Throws<InvalidDataException>(() => KmlToPolygons("1 3,4 5,6"));
        }

        [Fact]
        public void MapObjects_KeepTheirKindPositionPointsAndDataThroughXml()
        {
            Guid type = Guid.NewGuid(), entity = Guid.NewGuid(), image = Guid.NewGuid(), map = Guid.NewGuid();
            // A base MapObjectSerializer and an ImageSerializer share one list, which checks that
            // each element's subtype survives the XML.
            var objects = new MapObjectsSerializer
            {
                IsGeoreferenced = true,
                MapObjects = new List<MapObjectSerializer>
                {
                    new MapObjectSerializer { Type = type, EntityId = entity, Width = 0.5, Height = 0.25, Position = new Point(1, 2), Points = new List<Point> { new Point(3, 4) }, XmlData = "<a b=\"1\"/>" },
                    new ImageSerializer { ImageId = image, MapId = map, Position = new Point(5, 6), XmlData = "x" },
                },
            };

            string xml = objects.Serialize();
            var read = MapObjectsSerializer.Deserialize(xml);

            // Markup in XmlData is written inside a CDATA section, so it reads back as the raw
            // text.
            Assert.Contains("<![CDATA[<a b=\"1\"/>]]>", xml);
            Assert.True(read.IsGeoreferenced);
            var first = read.MapObjects[0];
            // All six values of the first object are compared as one tuple.
            Assert.Equal((type, entity, 0.5, 0.25, new Point(1, 2), "<a b=\"1\"/>"), (first.Type, first.EntityId, first.Width, first.Height, first.Position, first.XmlData));
            Assert.Equal(new[] { new Point(3, 4) }, first.Points);
            // IsType fails unless the second element is rebuilt as an ImageSerializer, and it
            // returns the typed object.
            var second = Assert.IsType<ImageSerializer>(read.MapObjects[1]);
            Assert.Equal((image, map, new Point(5, 6), "x"), (second.ImageId, second.MapId, second.Position, second.XmlData));
        }

        [Fact]
        public void MapObjects_FromEmptyOrForeignXml_AreNull()
        {
            // Empty text, an unclosed root, and a foreign root element are each expected to yield
            // null rather than an exception.
            Assert.Null(MapObjectsSerializer.Deserialize(""));
            Assert.Null(MapObjectsSerializer.Deserialize("<MapObjects>"));
            Assert.Null(MapObjectsSerializer.Deserialize("<Other/>"));
        }

        private static void AssertIntersection(Segment a, Segment b, Point expected)
        {
            // GetIntersectionPoint returns whether the segments meet and passes the point out.
            // Each coordinate is then compared to 9 decimal places.
            Assert.True(a.GetIntersectionPoint(b, out Point point));
            Assert.Equal(expected.X, point.X, 9);
            Assert.Equal(expected.Y, point.Y, 9);
        }

        private static Wkt.Polygon WktSquare(double origin)
        {
            // The ring goes (o,o), (o+1,o), (o+1,o+1) and back to (o,o): three distinct corners.
            // Origin 10, for example, gives "10 10;11 10;11 11;10 10".
            return new Wkt.Polygon(new[] { new Wkt.Point(origin, origin), new Wkt.Point(origin + 1, origin), new Wkt.Point(origin + 1, origin + 1), new Wkt.Point(origin, origin) });
        }

        private static string RingOf(Wkt.Polygon polygon)
        {
            // Invariant formatting keeps the decimal point as "." whatever the current culture, so
            // "-73.5 45.5" stays comparable.
            return string.Join(";", polygon.ExteriorRing.Points.Select(p => FormattableString.Invariant($"{p.X} {p.Y}")));
        }

        /// <summary>A region of the regions designer: a triangle from (longitude, latitude), X being the longitude.</summary>
        private static IPolygon Region(double longitude, double latitude)
        {
            var coordinates = new List<XmlCoordinate>
            {
                new XmlCoordinate(longitude, latitude), new XmlCoordinate(longitude + 1, latitude), new XmlCoordinate(longitude + 1, latitude + 1), new XmlCoordinate(longitude, latitude),
            };
            // Only GetEnumerator is set up. The lambda returns a fresh enumerator on each call, so
            // the export can enumerate the polygon more than once.
            var region = new Mock<IPolygon>();
            region.Setup(r => r.GetEnumerator()).Returns(() => coordinates.GetEnumerator());
            return region.Object;
        }

        private static string[] ImportThroughKmlHelper(string parser, string path)
        {
            // The parser is static, so Invoke gets a null target, and the file path is its only
            // argument.
            var polygons = (IEnumerable<Wkt.Polygon>)typeof(KmlHelper).GetMethod(parser, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { path });
            return polygons.Select(RingOf).ToArray();
        }

        private static ICollection<Wkt.Polygon> KmlToPolygons(params string[] rings)
        {
            // Each ring becomes its own Placemark with a single outer boundary.
            string placemarks = string.Concat(rings.Select(r => $"<Placemark><Polygon><outerBoundaryIs><LinearRing><coordinates>{r}</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>"));
            // The placemarks are wrapped in a Folder under the KML 2.2 namespace root.
            return KmlConverter.KmlToPolygons($"<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Folder>{placemarks}</Folder></kml>");
        }
    }
}
