namespace TelroTo.Business.Model
{
    /// <summary>
    /// An address of this server.
    /// </summary>
    public class ServerAddress
    {
        public string Address { get; set; }

        public ServerAddressTypes Type { get; set; }
    }
}
