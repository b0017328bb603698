/*
 * Reports whether the asynchronous database message queue is up or down through the nested
 * two-value status enum.
 */
using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    public class AsyncDatabaseStatusEventArgs : System.EventArgs
    {
        public MSMQStatus Status { get; set; }

        public enum MSMQStatus
        {
            Up,
            Down
        }
    }
}
