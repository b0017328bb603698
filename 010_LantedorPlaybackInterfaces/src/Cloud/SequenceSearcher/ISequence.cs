/*
 * Describes a recorded interval of a stream, together with the stream's info and whether its media
 * is available, requested or in long-term storage.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    /// <summary>
    /// Available is 0, so it is the value of a default Availability.
    /// </summary>
    public enum Availability
    {
        Available = 0,
        Requested = 1,
        LongTermStorage = 2,
    }

    public interface ISequence 
    {
        StringId<StreamId> StreamId { get; }
        
        IStreamInfo StreamInfo { get; }
        
        DateTime StartTime { get; }
        
        DateTime EndTime { get; }

        Availability Availability { get; }
    }
}
