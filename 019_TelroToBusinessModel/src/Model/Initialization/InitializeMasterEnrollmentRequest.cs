namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// Initializes the main GUS with the Config Tool account.
    /// </summary>
    public class InitializeMasterEnrollmentRequest : InitializeEnrollmentRequest
    {
        public string ConfigToolUsername { get; set; }

        public string ConfigToolUserPassword { get; set; }
    }
}
