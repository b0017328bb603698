namespace TelroTo.Common
{
    /// <summary>
    /// What an update service is busy with. The values match the state the web and master models
    /// carry; Ok is the idle state of a service with nothing to do.
    /// </summary>
    public enum UpdateServiceState
    {
        Unknown = 0,
        Idle = 1,
        Installing = 2,
        Downloading = 3,
        Processing = 4,
        Locked = 5,
        Ok = Idle
    }
}
