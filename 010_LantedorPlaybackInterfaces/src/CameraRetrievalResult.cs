/*
 * Pairs a camera with the playback action error code that reports how its retrieval went.
 */
using Lantedor.Playback.Interfaces.Cloud.SequenceLifecycle;

namespace Lantedor.Playback.Interfaces
{
    public class CameraRetrievalResult
    {
        public Camera Camera { get; }

        public PlaybackActionErrorCode ErrorCode { get; }

        public CameraRetrievalResult(Camera camera, PlaybackActionErrorCode errorCode)
        {
            Camera = camera;
            ErrorCode = errorCode;
        }
    }
}
