/*
 * XML-serializable duplicate-plate criteria made of a distance, a measurement unit type and a
 * travel time.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Xml.Serialization;

    using Lantedor.Synergis.Windows.Data.Criterias;

    [XmlRoot]
    public class DuplicatePlateCriteria : Criteria
    {
        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        [XmlAttribute]
        public int Distance { get; set; }

        /// <summary>
        /// Gets or sets the travel time.
        /// </summary>
        [XmlIgnore]
        public TimeSpan TravelTime { get; set; }

        [XmlAttribute]
        public int MeasurementUnitType { get; set; }

        /// <summary>
        /// TravelTime is ignored by the serializer and goes through this attribute as an XML
        /// duration, for example 90 seconds becomes "PT1M30S". A null or empty attribute reads back
        /// as zero.
        /// </summary>
        [XmlAttribute("TravelTime")]
        public string SerializedTravelTime
        {
            get { return System.Xml.XmlConvert.ToString(TravelTime); }
            set { TravelTime = string.IsNullOrEmpty(value) ? TimeSpan.Zero : System.Xml.XmlConvert.ToTimeSpan(value); }
        }
    }
}
