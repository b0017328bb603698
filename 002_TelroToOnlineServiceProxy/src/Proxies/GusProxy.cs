/*
 * Calls a GUS service's api/v1/Proxy endpoints to read download information and to test locality,
 * standalone mode and internet access. It also requests downloads. Each method turns a relative
 * path into an absolute URI with BuildUri and hands it to the base class's typed Get, PostJson or
 * PutJson. RequestDownload first adds identifying headers from the options before posting.
 */
using System;
using System.Net.Http;
using System.Net.Http.Formatting;

using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Models.Gus;

using TelroTo.Common.Extensions;
using TelroTo.OnlineServiceProxy.Handlers;


namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal class GusProxy : ProxyBase, IGusProxy
    {
        private readonly GusProxyOptions _gusProxyOptions;

        public GusProxy(ILogHelperFactory logHelperFactory, GusProxyOptions gusProxyOptions) : base(logHelperFactory, gusProxyOptions)
        {
            _gusProxyOptions = gusProxyOptions;
        }

        public CurrentDownloadInfo GetCurrentDownloadInfo()
        {
            var uri = BuildUri("api/v1/Proxy/CurrentDownloadInformation");
            return Get<CurrentDownloadInfo>(uri);
        }

        public bool IsLocal()
        {
            var uri = BuildUri("api/v1/Proxy/IsLocal");
            return Get<bool>(uri);
        }

        public bool IsStandalone()
        {
            var uri = BuildUri("api/v1/Proxy/IsStandalone");
            return Get<bool>(uri);
        }

        public Guid RequestDownload(DownloadRequestEntry downloadRequestEntry)
        {
            SetDownloadRequestHeaders();

            var uri = BuildUri("api/v1/Proxy/DownloadRequests");
            return PostJson<DownloadRequestEntry, Guid>(uri, downloadRequestEntry);
        }

        public DownloadRequest GetDownloadRequest(Guid id)
        {
            // The Guid is written in its default hyphenated form, for example
            // 0f8fad5b-d9cb-469f-a165-70867728950e.
            var path = "api/v1/Proxy/DownloadRequests/{id}".Replace("{id}", id.ToString());
            var uri = BuildUri(path);
            return Get<DownloadRequest>(uri);
        }

        public string LegacyGetDownloadToken()
        {
            var uri = BuildUri("api/v1/Proxy/DownloadToken");

            var response = Get<string>(uri);
            // Only double quotes at the ends are removed, so "\"abc\"" becomes abc.
            return TrimStringResponse(response);
        }

        public bool HasInternetConnection()
        {
            var uri = BuildUri("api/v1/Proxy/HasInternet");
            return Get<bool>(uri);
        }

        public bool LegacyHasDiskSpace(string fileDownloadUrl)
        {
            var uri = BuildUri("api/v1/Proxy/HasDiskSpace");
            // The URL itself is sent as the JSON body.
            return PostJson<string, bool>(uri, fileDownloadUrl);
        }

        public string LegacyDownloadRequest(GpackItemAndRegexWrapper gpackItemAndRegexWrapper)
        {
            var uri = BuildUri("api/v1/Proxy/DownloadGpackForPeer");
            return PutJson<GpackItemAndRegexWrapper, string>(uri, gpackItemAndRegexWrapper);
        }

        private void SetDownloadRequestHeaders()
        {
            // The GusId header is set only when the id is not null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(_gusProxyOptions.GusId))
            {
                SetHeader("GusId", _gusProxyOptions.GusId);
            }

            if (!_gusProxyOptions.GusRouteIds.IsNullOrEmpty())
            {
                // Route ids are joined with commas, so ids a and b give "a,b".
                var headerValue = string.Join(",", _gusProxyOptions.GusRouteIds);
                SetHeader("GUS-Trace-Route", headerValue);
            }
        }

        private string TrimStringResponse(string response)
        {
            return response.Trim(new[] {'"'});
        }

        private string BuildUri(string path)
        {
            var uriBuilder = new UriBuilder(_gusProxyOptions.BaseAddress.Scheme, _gusProxyOptions.BaseAddress.Host, _gusProxyOptions.BaseAddress.Port, path);
            return uriBuilder.Uri.ToString();
        }
    }
}
