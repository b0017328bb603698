namespace TelroTo.Business.Model
{
    /// <summary>
    /// Change of the web proxy and of its credentials.
    /// </summary>
    public class WebProxyChange
    {
        public bool Modify { get; set; }

        public string Address { get; set; }

        public GusServiceUserChange UserCredentialsChange { get; set; }
    }
}
