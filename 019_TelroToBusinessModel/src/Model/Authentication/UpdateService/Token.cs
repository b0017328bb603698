using System.IdentityModel.Tokens.Jwt;

namespace TelroTo.Business.Model.Authentication.UpdateService
{
    /// <summary>
    /// Token given by the online service: the parsed access token and the refresh token.
    /// </summary>
    public class Token
    {
        public Token(string accessToken, string refreshToken)
        {
            RawToken = string.IsNullOrWhiteSpace(accessToken) ? null : new JwtSecurityToken(accessToken);
            RefreshToken = refreshToken;
        }

        public JwtSecurityToken RawToken { get; }

        public string RefreshToken { get; }
    }
}
