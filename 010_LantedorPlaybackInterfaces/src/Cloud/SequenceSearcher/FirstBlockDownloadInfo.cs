/*
 * Immutable record of a downloaded first block: the time span the file covers, the time span that
 * was queried, and the file's name.
 */
using System;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    /// <summary>
    /// Because this is a readonly struct, a default instance holds DateTime.MinValue for every time
    /// and null for the file name.
    /// </summary>
    public readonly struct FirstBlockDownloadInfo
    {
        public DateTime FileStartTime { get; }
        public DateTime FileEndTime { get; }
        public DateTime QueriedStartTime { get; }
        public DateTime QueriedEndTime { get; }
        public string FileName { get; }

        public FirstBlockDownloadInfo(DateTime fileStartTime, DateTime fileEndTime, DateTime queriedStartTime,
            DateTime queriedEndTime, string fileName)

        {
            FileStartTime = fileStartTime;
            FileEndTime = fileEndTime;
            QueriedStartTime = queriedStartTime;
            QueriedEndTime = queriedEndTime;
            FileName = fileName;
        }
    }
}
