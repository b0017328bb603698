/*
 * Disposable service that returns a Token from either an initial token request or a refresh-token
 * request.
 */
using TelroTo.Business.Model.Authentication.UpdateService;
using System;

namespace TelroTo.OnlineServiceProxy
{
    public interface IAuthenticationService: IDisposable
    {
        Token GetToken(GetTokenRequest getTokenRequest);
        Token GetToken(GetRefreshedTokenRequest getRefreshedTokenRequest);
    }
}
