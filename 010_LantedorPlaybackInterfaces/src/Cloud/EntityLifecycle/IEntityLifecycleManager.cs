/*
 * Cloud service contract that deletes one stream together with its relations to a supplied
 * collection of stream groups, and can be cancelled through the token.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.EntityLifecycle
{
    public interface IEntityLifecycleManager : ICloudService
    {
        Task DeleteStreamAndRelations(StringId<StreamId> streamId, IReadOnlyCollection<StringId<StreamGroupId>> streamGroupIds, CancellationToken ct = default);
    }
}
