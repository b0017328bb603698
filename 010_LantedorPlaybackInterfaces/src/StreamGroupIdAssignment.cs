/*
 * Immutable pair of a camera and a stream group id; it is the input unit of
 * ICameraStreamGroupUpdater.AssignStreamGroupIds.
 */
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces
{
    public readonly struct StreamGroupIdAssignment
    {
        public Camera UpdatedCamera { get; }

        public StringId<StreamGroupId> StreamGroupId { get; }

        public StreamGroupIdAssignment(Camera updatedCamera, StringId<StreamGroupId> streamGroupId)
        {
            UpdatedCamera = updatedCamera;
            StreamGroupId = streamGroupId;
        }
    }
}
