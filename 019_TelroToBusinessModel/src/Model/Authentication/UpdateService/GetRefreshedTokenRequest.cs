namespace TelroTo.Business.Model.Authentication.UpdateService
{
    /// <summary>
    /// Asks the online service for a new token in exchange for a refresh token.
    /// </summary>
    public class GetRefreshedTokenRequest
    {
        public string RefreshToken { get; set; }
    }
}
