namespace TelroTo.Web.Model.Web.Pages
{
    /// <summary>
    /// Role of a server in the update network.
    /// </summary>
    public enum GusType
    {
        Master,
        Slave,

        /* ReSharper disable InconsistentNaming */
        Standalone
        /* ReSharper restore InconsistentNaming */
    }
}
