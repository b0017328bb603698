using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Exceptions.ProxyExceptions;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Exceptions;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// ProxyBase through the peer GUS service (002 GusService) against a small HTTP server on
    /// 127.0.0.1: a reply, an error reply and a reply that comes too late; and 002's token and
    /// blob services, whose one proxy serves call after call.
    /// </summary>
    public class ProxyBaseTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly int _port;
        /// <summary>
        /// Chosen by each test before its calls; Serve invokes it once per request to pick the
        /// status code and body from the request, usually its path.
        /// </summary>
        private Func<HttpListenerRequest, (int Status, string Body)> _respond;
        /// <summary>
        /// Wait before each reply, zero unless a test sets it: LateReplyIsATimeout uses 3000 ms
        /// against a 300 ms client timeout, so the reply arrives after the client has given up.
        /// </summary>
        private int _delayMilliseconds;

        public ProxyBaseTests()
        {
            _port = UpdateServiceTests.FreePort();

            _listener.Prefixes.Add($"http://127.0.0.1:{_port}/");
            _listener.Start();
            // Serve keeps running in the background until the listener closes.
            Task.Run(Serve);
        }

        [Fact]
        public void ReplyIsReadIntoTheAnswer()
        {
            _respond = request => request.Url.AbsolutePath == "/api/v1/Proxy/CurrentDownloadInformation"
                ? (200, "{\"DownloadUrl\":\"http://127.0.0.1/g.zip\",\"GpackId\":12}")
                : (404, string.Empty);

            var info = CreateService().GetCurrentDownloadInfo();

            Assert.Equal(12, info.GpackItem.Id);
            Assert.Equal("http://127.0.0.1/g.zip", info.GpackItem.DownloadUrl);
        }

        [Fact]
        public void ErrorReplyCarriesItsStatusAndErrors()
        {
            // Every path gets the same 503 with one error entry. DownloadRequest surfaces it as
            // OnlineServiceException with parsed errors, and IsLocal as ProxyHttpException with
            // the raw JSON array; both keep the status.
            _respond = request => (503, "[{\"ErrorType\":2,\"ErrorCode\":4,\"Message\":\"Queue full\"}]");

            var onlineServiceException = Assert.Throws<OnlineServiceException>(() => CreateService().DownloadRequest(7));
            var proxyException = Assert.Throws<ProxyHttpException>(() => CreateService().IsLocal());

            Assert.Equal(HttpStatusCode.ServiceUnavailable, onlineServiceException.StatusCode);
            var error = Assert.Single(onlineServiceException.ResponseErrors);
            Assert.Equal(4, error.ErrorCode);
            Assert.Equal("Queue full", error.Message);
            Assert.Equal(HttpStatusCode.ServiceUnavailable, proxyException.StatusCode);
            Assert.Equal(4, (int)proxyException.ResponseContent[0]["ErrorCode"]);
        }

        [Fact]
        public void LateReplyIsATimeout()
        {
            _delayMilliseconds = 3000;
            _respond = request => (200, "true");

            var exception = Assert.Throws<ProxyHttpException>(() => CreateService(TimeSpan.FromMilliseconds(300)).IsStandalone());

            // The proxy reports its own timeout as a 408 status, although the server never sent
            // one.
            Assert.Equal(HttpStatusCode.RequestTimeout, exception.StatusCode);
        }

        [Fact]
        public void AuthenticationServiceGivesATokenOnEachCall()
        {
            // The refresh_token echoes the requested path, so each assertion shows which endpoint
            // a request type reached; the third call checks that one service keeps working after a
            // refresh.
            _respond = request => (200, "{\"access_token\":\"\",\"refresh_token\":\"" + request.Url.AbsolutePath + "\"}");

            using (var service = new AuthenticationService(CreateLogHelperFactory(), Mapping.Helper, new AuthenticationServiceOptions { BaseAddress = new Uri($"http://127.0.0.1:{_port}/") }))
            {
                Assert.Equal("/api/v4/Authenticate", service.GetToken(new GetTokenRequest()).RefreshToken);
                Assert.Equal("/api/v4/RefreshToken", service.GetToken(new GetRefreshedTokenRequest { RefreshToken = "r" }).RefreshToken);
                Assert.Equal("/api/v4/Authenticate", service.GetToken(new GetTokenRequest()).RefreshToken);
            }
        }

        [Fact]
        public void BlobServiceServesCallAfterCall()
        {
            // Every path but /version answers the five bytes of "gpack", which is why
            // GetFileSizeFromUrl gives 5 and the downloaded file holds that text.
            _respond = request => (200, request.Url.AbsolutePath == "/version" ? "\"5.1.0\"" : "gpack");
            var destination = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            var baseUrl = $"http://127.0.0.1:{_port}/";

            using (var service = new BlobService(CreateLogHelperFactory(), Mapping.Helper, new BlobServiceOptions { BaseAddress = new Uri(baseUrl) }))
            {
                Assert.Equal(5, service.GetFileSizeFromUrl(baseUrl + "g.zip"));
                Assert.True(service.TestDownloadCenterEndpoint(baseUrl));
                var download = service.TryDownloadAsync(baseUrl + "g.zip", destination);
                // The Wait bounds the download at 20 s, and the && reads Result only after the
                // task has completed.
                Assert.True(download.Wait(TimeSpan.FromSeconds(20)) && download.Result);
                // Checked again after the download, so the same service still answers later calls.
                Assert.True(service.TestDownloadCenterEndpoint(baseUrl));
            }

            Assert.Equal("gpack", File.ReadAllText(destination));
            File.Delete(destination);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private GusService CreateService(TimeSpan? timeout = null)
        {
            var options = new GusServiceOptions
            {
                BaseAddress = new Uri($"http://127.0.0.1:{_port}/"),
                LanguageCode = "en",
                Timeout = timeout ?? TimeSpan.FromSeconds(10),
                GusId = "gus-1"
            };

            return new GusService(CreateLogHelperFactory(), Mapping.Helper, options);
        }

        private static LogHelperFactory CreateLogHelperFactory() => new LogHelperFactory(Path.Combine(Path.GetTempPath(), "UpdateService.Tests"));

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener in Dispose makes this call throw, which ends the loop.
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                // Both fields are read here for each request, so a value a test sets before its
                // calls applies to every reply it gets.
                await Task.Delay(_delayMilliseconds);
                var (status, body) = _respond(context.Request);
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                try
                {
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client gave up waiting.
                }
            }
        }
    }
}
