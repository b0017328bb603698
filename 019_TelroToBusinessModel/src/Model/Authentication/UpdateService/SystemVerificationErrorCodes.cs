namespace TelroTo.Business.Model.Authentication.UpdateService
{
    /// <summary>
    /// Outcome of the last verification of the system with the online service.
    /// </summary>
    public enum SystemVerificationErrorCodes
    {
        Success,
        Never_Verified,
        Not_Main,
        Couldnt_Verify_System,
        Server_Error
    }
}
