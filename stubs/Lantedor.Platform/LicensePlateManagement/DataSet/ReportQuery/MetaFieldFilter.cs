// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.MetaFieldFilter; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    /// <summary>
    /// A read attribute (KeyName) and the values it may take.
    /// </summary>
    public class MetaFieldFilter
    {
        public string KeyName { get; set; }

        public List<string> Values { get; set; } = new List<string>();
    }
}
