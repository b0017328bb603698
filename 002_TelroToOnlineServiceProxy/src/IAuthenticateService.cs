/*
 * Disposable contract that supplies the online service's base URL and an OnlineServiceToken.
 */
using TelroTo.Business.Model;
using System;

namespace TelroTo.OnlineServiceProxy
{
    public interface IAuthenticateService : IDisposable
    {
        string GetBaseUrl();
        OnlineServiceToken GetToken();
    }
}
