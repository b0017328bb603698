namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Options of the network checks.
    /// </summary>
    public class NetworkServiceOptions : ServiceOptions
    {

    }
}
