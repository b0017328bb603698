namespace TelroTo.Web.Model.Api.V1.Proxy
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
