using System;
using TelroTo.Business.Model.MasterMessages;

namespace TelroTo.Business.SignalRProxy
{
    /// <summary>
    /// Enable communication with the GUS Master via SignalR
    /// </summary>
    public interface IMasterSignalRProxy : IDisposable
    {
        /// <summary>
        /// Raised only after a Start that ends in the Connected state.
        /// </summary>
        event EventHandler OnConnected;
        /// <summary>
        /// Raised on a thread-pool thread with the mapped internal message.
        /// </summary>
        event EventHandler<Message> ExecuteMessageEvent;

        /// <summary>
        /// Start the connection with the GUS Master instance
        /// </summary>
        void Start();

        /// <summary>
        /// Check if the connection is active
        /// </summary>
        /// <returns>True if connected</returns>
        bool IsConnected();
    }
}
