/*
 * Disposable token source. The overload is chosen by request type: a GetTokenRequest asks for a
 * new token, and a GetRefreshedTokenRequest asks for a refreshed one.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Authentication;
using System;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface IAuthenticationProxy : IDisposable
    {
        Token GetToken(GetTokenRequest getTokenRequest);

        Token GetToken(GetRefreshedTokenRequest getRefreshedTokenRequest);
    }
}
