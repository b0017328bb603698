/*
 * Cloud service contract that looks up the descriptions of a whole batch of stream ids in one
 * asynchronous, cancellable call.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public interface IStreamInfoProvider : ICloudService
    {
        Task<IReadOnlyCollection<IStreamInfo>> GetStreamInfos(IReadOnlyCollection<StringId<StreamId>> streamIds, CancellationToken ct = default);
    }
}
