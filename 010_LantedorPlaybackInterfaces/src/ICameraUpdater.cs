/*
 * Generic updater over a remote camera id type. It adds cameras for the given remote ids, removes
 * extra cameras given a set of remote ids, and inherits Update from ILocalSystemUpdater.
 */
using Lantedor.Playback.Interfaces.OmnicastMediaServices;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface ICameraUpdater<in TRemoteCameraId> : ILocalSystemUpdater
    {
        Task<IReadOnlyCollection<Camera>> AddCameras(IReadOnlyCollection<TRemoteCameraId> managedArchiverCameras, CancellationToken ct = default);
        Task<IReadOnlyCollection<Camera>> RemoveExtraCameras(IReadOnlyCollection<TRemoteCameraId> managedArchiverCameras);
    }
    
}
