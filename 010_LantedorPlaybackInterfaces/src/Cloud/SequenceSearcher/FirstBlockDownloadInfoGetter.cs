/*
 * Delegate that computes a file name from a start time and an end time.
 */
using System;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public delegate string FileNameGetter(DateTime startTime, DateTime endTime);
}
