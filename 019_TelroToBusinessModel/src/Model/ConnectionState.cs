namespace TelroTo.Business.Model
{
    /// <summary>
    /// Whether a slave is connected to the master.
    /// </summary>
    public enum ConnectionState
    {
        None,
        Disconnected,
        Connected
    }
}
