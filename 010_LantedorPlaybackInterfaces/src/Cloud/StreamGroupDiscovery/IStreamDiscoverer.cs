/*
 * Cloud service contract that returns the streams related to one stream group. The CloudArchives
 * alias makes StreamGroupId name the archive type.
 */
using CloudArchives = Lantedor.Playback.Interfaces.CloudArchives;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.StreamGroupDiscovery
{
    public interface IStreamDiscoverer : ICloudService
    {
        Task<IStreamGroupRelationsQueryResponse> QueryStreamGroupRelations(StringId<CloudArchives.StreamGroupId> streamGroupId, CancellationToken ct = default);
    }
}
