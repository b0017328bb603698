/*
 * Cloud service contract that asynchronously lists the cameras exposed by the managed archiver,
 * each one described by IManagedArchiverCamera.
 */
using Lantedor.Playback.Interfaces.OmnicastMediaServices;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.OmnicastMediaServices
{
    public interface IManagedArchiverCameraDiscoverer : ICloudService
    {
        Task<IReadOnlyCollection<IManagedArchiverCamera>> GetCameras(CancellationToken ct = default);
    }
}
