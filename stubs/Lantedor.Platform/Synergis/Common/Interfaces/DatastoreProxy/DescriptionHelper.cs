// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.DescriptionHelper; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// Description texts of an activity-trail entry.
    /// </summary>
    public class DescriptionHelper
    {
        public DescriptionHelper(List<string> descriptions)
        {
            Descriptions = descriptions;
        }

        public List<string> Descriptions { get; }
    }
}
