namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// A proxy address of the master configuration.
    /// </summary>
    public class Proxy
    {
        public string Address { get; set; }
    }
}
