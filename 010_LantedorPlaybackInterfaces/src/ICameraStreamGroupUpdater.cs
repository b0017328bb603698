/*
 * A camera updater keyed by stream group ids. It also assigns stream group ids to cameras,
 * transfers them to target cameras, and finds mismatched cameras among the announced ones.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using Lantedor.Playback.Interfaces.OmnicastMediaServices;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface ICameraStreamGroupUpdater : ICameraUpdater<StringId<StreamGroupId>>
    {
        Task<IReadOnlyList<Camera>> AssignStreamGroupIds(IReadOnlyList<StreamGroupIdAssignment> assignments);
        Task<IReadOnlyCollection<Camera>> FindMismatchedCameras(IReadOnlyCollection<Camera> announcedCameras);
        /// <summary>
        /// Each transfer pairs a camera with a target camera id, as defined by
        /// StreamGroupIdTransfer.
        /// </summary>
        Task<IReadOnlyList<Camera>> TransferStreamGroupIds(IReadOnlyList<StreamGroupIdTransfer> transfers);
    }
}
