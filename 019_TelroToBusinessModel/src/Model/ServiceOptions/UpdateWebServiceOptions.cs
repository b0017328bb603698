namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Options of the update service of the online service.
    /// </summary>
    public class UpdateWebServiceOptions : ServiceOptions
    {

    }
}
