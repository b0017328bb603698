namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// Initializes a standalone GUS with a domain account.
    /// </summary>
    public class InitializeStandaloneEnrollmentRequest : InitializeEnrollmentRequest
    {
        public string DomainUsername { get; set; }

        public string DomainUserPassword { get; set; }
    }
}
