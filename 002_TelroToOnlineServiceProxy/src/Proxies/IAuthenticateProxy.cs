/*
 * Offers the same calls as IAuthenticateService, plus a settable AuthInformation property;
 * instances must be disposed.
 */
using System;
using TelroTo.Business.Model;
using TelroTo.OnlineServiceProxy.Models;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface IAuthenticateProxy : IDisposable
    {
        AuthInformation AuthInformation { get; set; }
        string GetBaseUrl();
        OnlineServiceToken GetToken();
    }
}
