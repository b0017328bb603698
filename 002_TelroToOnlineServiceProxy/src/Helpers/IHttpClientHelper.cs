/*
 * Settable HTTP client settings: base URL, Security Center system id, language code and request
 * timeout.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Helpers
{
    public interface IHttpClientHelper
    {
        string BaseUrl { get; set; }

        string SecurityCenterSystemId { get; set; }

        string LanguageCode { get; set; }

        TimeSpan Timeout { get; set; }
    }
}
