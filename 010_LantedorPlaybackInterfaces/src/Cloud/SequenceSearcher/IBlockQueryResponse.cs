/*
 * Result of a block query: the matching block descriptions, as a read-only collection.
 */
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface IBlockQueryResponse
    {
        IReadOnlyCollection<IBlockDescription> BlockDescriptions { get; }
    }
}
