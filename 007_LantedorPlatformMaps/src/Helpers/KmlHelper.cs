/*
 * Lets the user export a KML document to a file and import polygons from a KML or KMZ file through
 * Windows Forms file dialogs, and reports problems in message boxes. The static constructor reads
 * the import size limit once from the current UI application configuration. Import checks that
 * limit, picks a parser by file extension and converts the result into the mapping library's
 * Polygon and Point types. Export writes either plain KML or a KMZ archive to the path the user
 * chose.
 */
using Lantedor.Mapping.Wkt;
using Lantedor.Platform.Maps.Configuration;
using Lantedor.Platform.Maps.Kml;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using SharpKml.Engine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Regroup all KML related methods.
    /// </summary>
    public static class KmlHelper
    {
        /// <summary>
        /// Each filter string pairs a localized description with a file pattern. The dialogs join
        /// them with '|' so KML/KMZ is listed first and all files second.
        /// </summary>
        private static readonly string _allFilesFilterPattern = $"{TLanguage.GetString(1999)}|*.*";
        private static readonly string _kmlFilterPattern = $"{TLanguage.GetString(16011)}|*.kml;*.kmz";

        /// <summary>
        /// Gets the default maximum import file size in kB.
        /// </summary>
        private static int DefaultMaximumImportFileSizeKb { get; }

        /// <summary>
        /// Gets the maximum import file size in kB.
        /// </summary>
        private static int MaximumImportFileSizeKb { get; }

        /// <summary>
        /// Runs once, before the class is first used. When there is no current configuration or it
        /// is not a UiApplicationConfigurationBase, the default stays 0, and the import treats 0 as
        /// no size limit.
        /// </summary>
        static KmlHelper()
        {
            UiApplicationConfigurationBase config = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (config != null)
            {
                DefaultMaximumImportFileSizeKb = config.Maps.MaxImportFileSizeKb;
            }

            MaximumImportFileSizeKb = DefaultMaximumImportFileSizeKb;
        }

        /// <summary>
        /// Shows the KML export dialog and export the KML target to a file.
        /// </summary>
        /// <param name="kmlFile">The KML file to be exported.</param>
        public static void ExecuteKmlExport(KmlFile kmlFile)
        {
            if (kmlFile != null)
            {
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.DefaultExt = "*.kml;*.kmz";
                    saveFileDialog.Filter = $"{_kmlFilterPattern}|{_allFilesFilterPattern}";
                    saveFileDialog.FilterIndex = 0;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string kmlPath = saveFileDialog.FileName;

                        // The extension is lower-cased so that a name like "Map.KMZ" also selects
                        // the KMZ writer below.
                        string extension = Path.GetExtension(kmlPath)?.ToLowerInvariant();

                        if (string.IsNullOrWhiteSpace(extension))
                        {
                            // A name with no extension gets ".kml", but the extension variable
                            // stays empty, so the plain KML branch writes the file. Any other
                            // extension, for example ".txt", keeps its name and also receives
                            // plain KML.
                            kmlPath = Path.ChangeExtension(kmlPath, ".kml");
                        }

                        // File.Create overwrites any existing file at the chosen path.
                        using (FileStream outputStream = File.Create(kmlPath))
                        {
                            if (extension == ".kmz")
                            {
                                // KmzFile.Create wraps the document in a KMZ archive before it is
                                // saved to the open stream.
                                KmzFile.Create(kmlFile).Save(outputStream);
                            }
                            else
                            {
                                kmlFile.Save(outputStream);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the KML import dialog and imports the KML target to customized KML polygons.
        /// </summary>
        /// <returns>The customized KML polygons.</returns>
        public static IEnumerable<Polygon> ExecuteKmlImport()
        {
            IEnumerable<Polygon> polygonsToReturn = Enumerable.Empty<Polygon>();

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Multiselect = false;
                openFileDialog.DefaultExt = "*.kml;*.kmz";
                openFileDialog.Filter = $"{_kmlFilterPattern}|{_allFilesFilterPattern}";
                openFileDialog.FilterIndex = 0;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string kmlPath = openFileDialog.FileName;
                    FileInfo fileInfo = new FileInfo(kmlPath);

                    if (fileInfo.Exists)
                    {
                        // For example, a limit of 2048 kB gives 2,097,152 bytes. A limit of 0 or
                        // less turns off the size check in the next condition.
                        int maximumImportFileSizeBytes = MaximumImportFileSizeKb * 1024;
                        if (maximumImportFileSizeBytes <= 0 || fileInfo.Length <= maximumImportFileSizeBytes)
                        {
                            try
                            {
                                // Only ".kmz", in any letter case, goes to the archive parser.
                                // Every other extension, or none, is read as KML text.
                                if (Path.GetExtension(kmlPath)?.ToLowerInvariant() == ".kmz")
                                {
                                    polygonsToReturn = ParseKmzImport(kmlPath);
                                }
                                else
                                {
                                    polygonsToReturn = ParseKmlImport(kmlPath);
                                }

                                // An empty result is reported to the user but still returned, so
                                // callers get an empty sequence rather than null.
                                if (polygonsToReturn.Any() == false)
                                {
                                    string kmlImportNoPolygonErrorMessage = string.Format(TLanguage.GetString(11854), kmlPath);
                                    EmoMessageBox.Show(TLanguage.GetString(11855), kmlImportNoPolygonErrorMessage, TLanguage.GetString(2322), EmoMessageBoxImage.Exclamation, null);
                                }
                            }
                            catch (Exception ex)
                            {
                                // The exception message is shown to the user. If the parse call
                                // itself throws, the empty sequence set at the start is what gets
                                // returned.
                                EmoMessageBox.Show(TLanguage.GetString(11856), ex.Message, TLanguage.GetString(2322), EmoMessageBoxImage.Error, null);
                            }
                        }
                        else
                        {
                            string unableToPufShapeMessage = TLanguage.GetString(10810);
                            // This is integer division, so a 1536 kB limit is shown as 1 MB and
                            // any limit under 1024 kB is shown as 0.
                            int targetSizeMb = MaximumImportFileSizeKb / 1024;
                            string fileTooLargeKml = string.Format(TLanguage.GetString(12750), targetSizeMb);
                            EmoMessageBox.Show(unableToPufShapeMessage, fileTooLargeKml, TLanguage.GetString(2322), EmoMessageBoxImage.Error, null);
                        }
                    }
                }
            }

            return polygonsToReturn;
        }

        private static IEnumerable<Polygon> ParseKmlImport(string filePath)
        {
            // The whole file is read into memory as one string and passed to the converter.
            return KmlConverter.KmlToPolygons(File.ReadAllText(filePath));
        }

        private static IEnumerable<Polygon> ParseKmzImport(string filePath)
        {
            IList<SharpKml.Dom.Polygon> importedPolygons = KmlConverter.ImportKml(filePath);
            List<Polygon> polygonsToReturn = new List<Polygon>();
            // A null or empty import produces an empty list, not null.
            if (importedPolygons != null && importedPolygons.Any())
            {
                foreach (SharpKml.Dom.Polygon polygon in importedPolygons)
                {
                    // Only the outer boundary ring is kept, so inner rings are not imported. Each
                    // point takes longitude first (X) and latitude second, as the KML import does.
                    IEnumerable<Point> points = polygon.OuterBoundary.LinearRing.Coordinates.Select(coordinate => new Point(coordinate.Longitude, coordinate.Latitude, null, null));
                    // Each imported polygon becomes one Polygon, in the same order as the import.
                    polygonsToReturn.Add(new Polygon(points));
                }
            }
            return polygonsToReturn;
        }
    }
}
