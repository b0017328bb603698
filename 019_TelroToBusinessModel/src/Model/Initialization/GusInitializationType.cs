namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// Role the GUS was initialized in.
    /// </summary>
    public enum GusInitializationType
    {
        None,
        Master,
        Slave,
        Standalone
    }
}
