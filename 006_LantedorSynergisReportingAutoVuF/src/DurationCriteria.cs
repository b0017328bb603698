/*
 * XML-serializable criteria holding one TimeSpan, written as an XML duration string attribute and
 * summarized as plain text.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Xml.Serialization;

    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Windows.Data.Criterias;

    [XmlRoot]
    public class DurationCriteria : Criteria
    {
        [XmlIgnore]
        public TimeSpan Duration { get; set; }

        public DurationCriteria()
        {
        }

        public DurationCriteria(TimeSpan value)
        {
            Duration = value;
        }

        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // Uses the default TimeSpan text, so five minutes reads "Duration criteria is
            // 00:05:00".
            return new CriteriaSummary("Duration criteria is " + Duration);
        }

        [XmlAttribute("Duration")]
        public string SerializedDuration
        {
            get { return System.Xml.XmlConvert.ToString(Duration); }
            // A missing or empty attribute gives a zero duration instead of a parse error.
            set { Duration = string.IsNullOrEmpty(value) ? TimeSpan.Zero : System.Xml.XmlConvert.ToTimeSpan(value); }
        }
    }
}
