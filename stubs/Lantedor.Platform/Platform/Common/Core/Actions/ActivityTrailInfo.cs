// Stand-in for the host's Lantedor.Platform.Common.Core.Actions.ActivityTrailInfo; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Common.Core.Actions
{
    public class ActivityTrailInfo
    {
        public Guid ActivityType { get; set; }

        public Guid EntityGuid { get; set; }

        public DescriptionHelper Description { get; set; }
    }
}
