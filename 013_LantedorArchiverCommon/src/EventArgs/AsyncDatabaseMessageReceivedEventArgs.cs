/*
 * Carries timing and queue-throughput figures for one message read from an asynchronous database
 * queue; every property is a plain settable value.
 */
using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    public class AsyncDatabaseMessageReceivedEventArgs : System.EventArgs
    {
        public DateTime SendTime { get; set; }

        public DateTime ReadTime { get; set; }

        public int TimeToProcessDatabaseOperationMillis { get; set; }

        public int QueueSize { get; set; }

        public float ConsumerMessageRate { get; set; }

        public float ProducerMessageRate { get; set; }
    }
}
