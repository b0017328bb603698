/*
 * Cloud service contract for paged discovery of stream group changes, with conversion of paging
 * tokens to and from strings.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.StreamGroupDiscovery
{
    public interface IStreamGroupDiscoverer : ICloudService
    {
        /// <summary>
        /// The token defaults to null. Each response exposes NextPagingToken, which can be passed
        /// to the next call.
        /// </summary>
        Task<IStreamGroupsQueryResponse> QueryStreamGroupsUpdate(IStreamGroupUpdatePagingToken pagingToken = null, CancellationToken ct = default);
        
        string SerializePagingToken(IStreamGroupUpdatePagingToken token);
        IStreamGroupUpdatePagingToken DeserializePagingToken(string serializedToken);
    }
}
