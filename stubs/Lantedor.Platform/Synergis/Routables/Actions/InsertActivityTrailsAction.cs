// Stand-in for the host's Lantedor.Synergis.Routables.Actions.InsertActivityTrailsAction; the host is not shipped.
using Lantedor.Platform.Common.Core.Actions;

namespace Lantedor.Synergis.Routables.Actions
{
    public class InsertActivityTrailsAction : ActionBase
    {
        public InsertActivityTrailsAction(ActivityTrailInfo activityTrailInfo)
        {
            ActivityTrailInfo = activityTrailInfo;
        }

        public ActivityTrailInfo ActivityTrailInfo { get; }
    }
}
