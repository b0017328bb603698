namespace Lantedor.Platform.Maps.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Mapping.Wkt;
    using Lantedor.Mapping.Wkt.Serialization;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    /// XML-serialized criteria. Regions are persisted only through SerializedRegions, because
    /// Regions is XmlIgnore, so both setters keep the text and the cached list in step.
    /// </summary>
    [XmlRoot]
    public class LocationCriteria : Criteria
    {
        /// <summary>The logger for this class.</summary>
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(LocationCriteria));

        //
        // Private fields
        //

        /// <summary>The cached regions.</summary>
        private List<Polygon> m_regions;

        /// <summary>The serialized regions.</summary>
        private string m_serializedRegions;

        //
        // Public properties
        //

        /// <summary>
        /// Gets or sets a value indicating whether this instance is inverted.
        /// </summary>
        [XmlElement]
        public bool IsInverted
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of regions.
        /// </summary>
        [XmlIgnore]
        public IList<Polygon> Regions
        {
            get
            {
                // Never returns null. When nothing is cached, a fresh empty list is returned, so
                // adding to it does not change the criteria.
                return m_regions ?? new List<Polygon>();
            }
            set
            {
                SetRegions(value);
            }
        }

        /// <summary>
        /// Gets or sets the serialized regions.
        /// </summary>
        [XmlElement]
        public string SerializedRegions
        {
            get
            {
                return m_serializedRegions;
            }
            set
            {
                m_serializedRegions = value;
                // Re-parses at once so Regions matches the text. Text that fails to parse leaves
                // an empty region list, not an exception.
                m_regions = GetRegions();
            }
        }

        //
        // Constructors
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationCriteria"/> class.
        /// </summary>
        public LocationCriteria()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationCriteria"/> class.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public LocationCriteria(LocationCriteria value)
        {
            IsInverted = value.IsInverted;
            // Goes through SetRegions, so the copy re-serializes and holds a new list of the same
            // polygons instead of sharing the source's list.
            Regions = value.Regions;
        }

        //
        // Public methods
        //

        /// <summary>Holds the summary string for this criteria.</summary>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            return new CriteriaSummary(this.GetSummaryString());
        }
        
        /// <summary>Gets the summary string for this criteria.</summary>
        public string GetSummaryString()
        {
            // IsInverted selects which format string is used. Its placeholder receives the count
            // text from the converter.
            var format = TLanguage.GetString(IsInverted ? 16618 : 16619); // ~1 {number} region
            // Zero regions gives the converter's fallback text rather than a number.
            var regionCount = RegionCountToStringConverter.Convert(Regions.Count);
            return string.Format(format, regionCount);
        }

        //
        // Private methods
        //

        /// <summary>
        /// Gets the regions.
        /// </summary>
        private List<Polygon> GetRegions()
        {
            var regions = new List<Polygon>();

            try
            {
                Geometry geometry = Geometry.Deserialize<WktSerializer>(m_serializedRegions);

                // A MultiPolygon contributes each member polygon. Any other geometry type adds
                // nothing.
                if (geometry is MultiPolygon multiPolys)
                {
                    regions.AddRange(multiPolys.Geometries);
                }
                else if (geometry is Polygon poly)
                {
                    regions.Add(poly);
                }
            }
            catch (Exception ex)
            {
                // Failure is only traced, and the caller sees an empty list.
                s_logger.TraceInformation(ex, "Unable to deserialize saved region(s).");
            }

            return regions;
        }

        /// <summary>
        /// Sets the regions.
        /// </summary>
        /// <param name="regions">The regions.</param>
        private void SetRegions(IList<Polygon> regions)
        {
            try
            {
                // Serialized first, so if this throws neither field changes and the text and list
                // stay consistent.
                m_serializedRegions = Geometry.FromPolygons(regions)?.SerializeString<WktSerializer>();
                m_regions = regions?.ToList();
            }
            catch (Exception ex)
            {
                s_logger.TraceInformation(ex, "Unable to serialize drawn region(s).");
            }
        }
    }
}
