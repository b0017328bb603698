/*
 * Contract that looks up cameras either by a list of camera ids or by a partial name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface ICameraSearcher
    {
        Task<IReadOnlyList<Camera>> GetCameras(IReadOnlyList<GuidId<CameraId>> cameraIds);
        Task<IReadOnlyCollection<Camera>> GetCameras(string partialName);
    }
}
