/*
 * Cloud service contract that asynchronously supplies a bearer token wrapped in a typed string id.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud
{

    public interface IAuthenticator : ICloudService
    {
        Task<StringId<BearerToken>> GetToken(CancellationToken ct = default);
    }
}
