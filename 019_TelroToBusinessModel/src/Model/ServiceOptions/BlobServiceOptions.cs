namespace TelroTo.Business.Model.ServiceOptions
{
    /// <summary>
    /// Options of the download centre.
    /// </summary>
    public class BlobServiceOptions : ServiceOptions
    {

    }
}
