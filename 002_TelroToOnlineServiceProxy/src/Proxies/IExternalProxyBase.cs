/*
 * Disposable proxy contract that reports its base and proxy-forwarded addresses and takes a Token
 * through Authenticate.
 */
using TelroTo.Business.Model.Authentication.UpdateService;
using System;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface IExternalProxyBase : IDisposable
    {
        string GetBaseUrl();

        string GetAddressForwardedToProxy();

        void Authenticate(Token token);
    }
}
