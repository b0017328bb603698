using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;

namespace Lantedor.Platform.Maps.Kml
{
    /// <summary>
    /// A class that allows exporting geometry entities to KML and importing
    /// polygons from KML.
    /// </summary>
    public static class KmlConverter
    {
        /// <summary>
        /// Exports a collection of polygon entities to KML.
        /// </summary>
        /// <param name="polygons">The polygon entities to export.</param>
        public static KmlFile ExportToKml(IEnumerable<IPolygon> polygons)
        {
            // All polygons go into one folder, the layout ImportKml reads back.
            var kml = new SharpKml.Dom.Kml();
            var folder = new Folder();
            if (polygons != null)
            {
                // Create a placemark for each polygon
                foreach (var polygon in polygons)
                {
                    // Create outer boundary
                    var outerBoundary = new OuterBoundary();
                    outerBoundary.LinearRing = new LinearRing();

                    // Create the coordinates collection
                    var coordinatesCollection = new CoordinateCollection();
                    foreach (var coordinate in polygon)
                    {
                        // Vector's first argument is latitude and its second longitude; KML text
                        // lists longitude first.
                        coordinatesCollection.Add(new Vector(coordinate.Latitude, coordinate.Longitude));
                    }

                    // Set the coordinates
                    outerBoundary.LinearRing.Coordinates = coordinatesCollection;


                    var polygonToAdd = new SharpKml.Dom.Polygon();
                    polygonToAdd.OuterBoundary = outerBoundary;
                    // Extrude is set on every exported polygon.
                    polygonToAdd.Extrude = true;

                    // Place mark for the polygon
                    var placeMark = new Placemark();
                    placeMark.Geometry = polygonToAdd;

                    // Link the primitive to the folder
                    folder.AddFeature(placeMark);
                }
            }

            // Link the folder to the main document
            kml.Feature = folder;
            // A null polygons argument still yields a file with an empty folder.
            return KmlFile.Create(kml, true);
        }

        /// <summary>
        /// Imports KML and extracts its polygons
        /// </summary>
        /// <param name="filePath">A kml/kmz file path</param>
        /// <returns>A collection of polygons found in the file</returns>
        public static IList<SharpKml.Dom.Polygon> ImportKml(string filePath)
        {
            var polygons = new List<SharpKml.Dom.Polygon>();
            // KmzFile.Open is used for both .kml and .kmz input.
            using (FileStream fs = File.OpenRead(filePath))
            {
                // open the stream
                var kmzFile = KmzFile.Open(fs);
                var kmlFile = kmzFile.GetDefaultKmlFile();
                if (kmlFile != null)
                {
                    var kml = kmlFile.Root as SharpKml.Dom.Kml;
                    if (kml != null)
                    {
                        // Only placemarks directly under a root Folder are read; a Document root
                        // or nested folders yield nothing.
                        var folder = kml.Feature as Folder;
                        if (folder != null)
                        {
                            foreach (var y in folder.Features)
                            {
                                var placeMark = y as Placemark;
                                // Non-placemark features and non-polygon geometries are skipped.
                                var geometry = placeMark?.Geometry as SharpKml.Dom.Polygon;

                                if (geometry != null)
                                {
                                    polygons.Add(geometry);
                                }
                            }
                        }
                    }
                }
            }
            // An empty list is returned when nothing matches; an unreadable file throws.
            return polygons;
        }

        /// <summary>
        /// A method that converts a kml string into WKT polygons.
        /// </summary>
        /// <param name="kml">The kml to parse.</param>
        /// <returns>All the polygons found.</returns>
        public static ICollection<Lantedor.Mapping.Wkt.Polygon> KmlToPolygons(string kml)
        {
            ICollection<Lantedor.Mapping.Wkt.Polygon> polygons = new Collection<Lantedor.Mapping.Wkt.Polygon>();

            var doc = XDocument.Parse(kml);
            var namespaceManager = new XmlNamespaceManager(new NameTable());

            // Only KML 2.2 elements in this namespace match the XPath; other namespaces give no
            // polygons.
            namespaceManager.AddNamespace("kml", "http://www.opengis.net/kml/2.2");

            foreach (var coordinates in doc.XPathSelectElements("//kml:Placemark/kml:Polygon/kml:outerBoundaryIs/kml:LinearRing/kml:coordinates", namespaceManager))
            {
                var polygon = new Lantedor.Mapping.Wkt.Polygon();

                // Coordinates are tuples split on spaces, tabs and newlines; a "\r" is left on the
                // tuple and reaches number parsing.
                string[] pairs = coordinates.Value
                    .Replace("\t", " ")
                    .Replace("\n", " ")
                    .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // A polygon must have at least 3 coordinates.
                if (pairs.Length >= 3)
                {
                    // Rings with fewer than three tuples are skipped without error, while bad
                    // tuples in longer rings throw.
                    foreach (var pair in pairs)
                    {
                        var values = pair.Split(new[] { ',' });

                        // include altitude value
                        if (values.Length < 2 || values.Length > 3)
                        {
                            throw new InvalidDataException("Invalid coordinate format : " + pair);
                        }

                        // Tuples are "lon,lat[,alt]", e.g. "-73.5,45.5,0" gives longitude -73.5,
                        // latitude 45.5; altitude is ignored.
                        double longitude = Convert.ToDouble(values[0], CultureInfo.InvariantCulture);
                        double latitude = Convert.ToDouble(values[1], CultureInfo.InvariantCulture);

                        // The first out-of-range value stops the whole import; no partial result
                        // is returned.
                        if (longitude > 180 || longitude < -180)
                        {
                            throw new InvalidDataException($"Invalid longitude [-180, 180] : {longitude}");
                        }

                        if (latitude > 90 || latitude < -90)
                        {
                            throw new InvalidDataException($"Invalid latitude [-90, 90] : {latitude}");
                        }

                        // Points keep file order; the closing point repeated in KML is kept.
                        polygon.ExteriorRing.Points.Add(new Lantedor.Mapping.Wkt.Point(longitude, latitude));
                    }

                    polygons.Add(polygon);
                }
            }

            return polygons;
        }
    }
}
