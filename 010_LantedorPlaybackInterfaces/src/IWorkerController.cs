/*
 * Contract that adds and removes batches of cameras and exposes a settable asynchronous callback
 * of the OnAgentCreated delegate type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public delegate Task OnAgentCreated();

    public interface IWorkerController
    {
        OnAgentCreated OnAgentCreatedNotification { get; set; } 

        Task AddCameras(IReadOnlyCollection<Camera> cameras);
        Task RemoveCameras(IReadOnlyCollection<Camera> cameras);
    }
}
