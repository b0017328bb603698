/*
 * Cloud service contract that resolves an API id, optionally combined with a path, into a base or
 * full address string, asynchronously.
 */
namespace Lantedor.Playback.Interfaces.Cloud
{
    using System.Threading;
    using System.Threading.Tasks;

    public interface IApiDiscoveryResolver  : ICloudService
    {
        Task<string> DiscoverApiBasePath(string apiId, string apiPath, CancellationToken ct = default);
        Task<string> DiscoverApiFullPath(string apiId, CancellationToken ct = default);
    }
}
