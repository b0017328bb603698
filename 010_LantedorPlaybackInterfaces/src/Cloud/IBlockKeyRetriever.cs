/*
 * Cloud service contract that lists the available key ids and turns an encrypted key string,
 * tagged with its key id, into raw key bytes.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public interface IBlockKeyRetriever : ICloudService
    {
        Task<byte[]> DecryptKey(string encryptedKey, StringId<KeyId> keyId, CancellationToken ct = default);
        Task<IReadOnlyList<StringId<KeyId>>> GetKeyIds(CancellationToken ct = default);
    }
}
