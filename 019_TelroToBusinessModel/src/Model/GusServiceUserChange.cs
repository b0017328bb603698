namespace TelroTo.Business.Model
{
    /// <summary>
    /// Change of the account the GUS service runs as; IsDefault goes back to the default account.
    /// </summary>
    public class GusServiceUserChange
    {
        public bool Modify { get; set; }

        public bool IsDefault { get; set; }

        public Credentials Credentials { get; set; }
    }
}
