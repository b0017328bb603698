/*
 * Contract for an agent that adds or removes cameras asynchronously, one batch at a time.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface IPlaybackAgent
    {
        Task AddCameras(IReadOnlyCollection<Camera> cameras);
        Task RemoveCameras(IReadOnlyCollection<Camera> cameras);
    }
}
