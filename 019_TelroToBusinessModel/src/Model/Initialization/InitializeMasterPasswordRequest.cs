namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// Sets the first password of the main GUS, checked with the Config Tool account.
    /// </summary>
    public class InitializeMasterPasswordRequest : InitializePasswordRequest
    {
        public string ConfigToolUsername { get; set; }

        public string ConfigToolUserPassword { get; set; }
    }
}
