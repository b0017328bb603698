namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// Sets the first password of a standalone GUS, checked with a domain account.
    /// </summary>
    public class InitializeStandalonePasswordRequest : InitializePasswordRequest
    {
        public string DomainUsername { get; set; }

        public string DomainUserPassword { get; set; }
    }
}
