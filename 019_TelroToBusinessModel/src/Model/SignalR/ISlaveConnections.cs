namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// The slaves connected to this master's SignalR hub "Master", by their GUS id: the session the
    /// hub records for each, and the "execute" messages sent to them.
    /// </summary>
    public interface ISlaveConnections
    {
        /// <summary>
        /// The session of the slave while it is connected, or null.
        /// </summary>
        Session GetSession(string gusId);

        /// <summary>
        /// Sends the message (serialized as JSON) to the slave's "execute"; false when the slave is not
        /// connected with its certificate (its session awaits trust, or there is none).
        /// </summary>
        bool Execute(string gusId, object message);
    }
}
