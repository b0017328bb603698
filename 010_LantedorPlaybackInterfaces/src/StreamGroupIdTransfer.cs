/*
 * Immutable pair of a camera and a target camera id; it is the input unit of
 * ICameraStreamGroupUpdater.TransferStreamGroupIds.
 */
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces
{
    public readonly struct StreamGroupIdTransfer
    {
        public Camera UpdatedCamera { get; }

        public GuidId<CameraId> TargetCameraId { get; }

        public StreamGroupIdTransfer(Camera updatedCamera, GuidId<CameraId> targetCameraId)
        {
            UpdatedCamera = updatedCamera;
            TargetCameraId = targetCameraId;
        }
    }
}
