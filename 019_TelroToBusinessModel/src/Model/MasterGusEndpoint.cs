namespace TelroTo.Business.Model
{
    /// <summary>
    /// One address at which the master GUS can be reached.
    /// </summary>
    public class MasterGusEndpoint
    {
        public string ConnectionString { get; set; }
    }
}
