/*
 * Describes one block of a stream by its stream id and the time range the block spans.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface IBlockDescription
    {
        StringId<StreamId> StreamId { get;  }
        
        DateTime StartTime { get; }
        
        DateTime EndTime { get; }
    }
}
