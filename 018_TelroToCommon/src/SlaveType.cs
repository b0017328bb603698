namespace TelroTo.Common
{
    /// <summary>
    /// Kind of an enrolled machine.
    /// </summary>
    public enum SlaveType
    {
        None,
        Workstation,
        Server
    }
}
