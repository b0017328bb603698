/*
 * Contract that asynchronously removes a collection of cameras.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface ICameraRemover
    {
        Task RemoveCameras(IReadOnlyCollection<Camera> cameras);
    }
}
