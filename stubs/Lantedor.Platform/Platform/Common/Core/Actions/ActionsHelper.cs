// Stand-in for the host's Lantedor.Platform.Common.Core.Actions.ActionsHelper; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Platform.Common.Core.Actions
{
    public static class ActionsHelper
    {
        public static ActivityTrailInfo BuildActivityTrailInfo(IDatastoreProxy proxy, Guid activityType, Guid entityGuid, DescriptionHelper description)
            => new ActivityTrailInfo { ActivityType = activityType, EntityGuid = entityGuid, Description = description };

        public static InsertActivityTrailsAction CreateActionInsertActivityTrails(IDatastoreProxy proxy, ActivityTrailInfo activityTrailInfo) => new InsertActivityTrailsAction(activityTrailInfo);
    }
}
