namespace TelroTo.Business.Model
{
    /// <summary>
    /// Trust of the connection between a slave and the master; a slave waits for trust until its
    /// certificate is accepted.
    /// </summary>
    public enum ConnectionStatus
    {
        None,
        AwaitingTrust,
        Trusted,
        Broken
    }
}
