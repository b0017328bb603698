/*
 * Result of a sequence query: the matching sequences, as a read-only collection.
 */
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface ISequenceQueryResponse
    {
        IReadOnlyCollection<ISequence> Sequences { get; }
    }
}
