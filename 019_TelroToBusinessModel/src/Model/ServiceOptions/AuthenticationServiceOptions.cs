namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Options of the authentication service of the online service.
    /// </summary>
    public class AuthenticationServiceOptions : ServiceOptions
    {

    }
}
