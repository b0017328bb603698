/*
 * Describes one stream by its id plus a read-only bag of string properties keyed by name.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public interface IStreamInfo
    {
        StringId<StreamId> StreamId { get; }
        IReadOnlyDictionary<string, string> PropertyBag { get; }
    }
}
