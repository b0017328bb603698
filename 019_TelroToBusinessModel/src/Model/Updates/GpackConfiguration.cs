using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// The updates the online service offers, with its compatibility alerts.
    /// </summary>
    public class GpackConfiguration
    {
        public List<Update> Updates { get; set; }

        public IEnumerable<CompatibilityAlert> CompatibilityAlerts { get; set; }
    }
}
