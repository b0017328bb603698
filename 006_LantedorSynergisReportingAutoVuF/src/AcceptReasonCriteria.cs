/*
 * XML-serializable criteria holding one MetaFieldFilter per selected accept reason group, where an
 * empty value list stands for the whole group.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Synergis.Windows.Data.Criterias;


namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    [XmlRoot]
    public class AcceptReasonCriteria : Criteria
    {
        [XmlElement]
        public List<MetaFieldFilter> AcceptReasons { get; set; }

        public AcceptReasonCriteria()
            : base()
        {
            AcceptReasons = new List<MetaFieldFilter>();
        }

        public AcceptReasonCriteria(AcceptReasonCriteria value)
        {
            // The list is shared with the source rather than copied, so later changes show in both
            // objects.
            AcceptReasons = value.AcceptReasons;
        }
    }
}
