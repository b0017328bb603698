// Stand-in for the OWIN libraries' HttpListener server (not served here): turns each HttpListener request
// into an OWIN environment, runs the pipeline and sends what it wrote.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Owin.Hosting
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    internal sealed class ListenerServer : IDisposable
    {
        private static readonly PropertyInfo ConnectionProperty = typeof(HttpListenerContext).GetProperty("Connection", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly HttpListener _listener;
        private readonly AppFunc _app;

        public ListenerServer(HttpListener listener, AppFunc app)
        {
            _listener = listener;
            _app = app;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(AcceptAsync);
        }

        public void Dispose()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }

            _listener.Close();
        }

        private async Task AcceptAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    if (_listener.IsListening)
                    {
                        continue;
                    }

                    return;
                }

                var _ = Task.Run(() => ProcessAsync(context));
            }
        }

        private async Task ProcessAsync(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var environment = CreateEnvironment(context);
            var body = new ResponseBody(response.OutputStream, () => SendHeaders(response, environment));
            environment[OwinKeys.ResponseBody] = body;
            try
            {
                await _app(environment).ConfigureAwait(false);
                body.Start();
                response.Close();
            }
            catch (Exception)
            {
                if (body.Started)
                {
                    response.Abort();
                    return;
                }

                response.StatusCode = 500;
                response.Close();
            }
        }

        private static Dictionary<string, object> CreateEnvironment(HttpListenerContext context)
        {
            var request = context.Request;
            var headers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in request.Headers.AllKeys)
            {
                headers[name] = request.Headers.GetValues(name);
            }

            var environment = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { OwinKeys.RequestMethod, request.HttpMethod },
                { OwinKeys.RequestScheme, request.Url.Scheme },
                { OwinKeys.RequestPathBase, string.Empty },
                { OwinKeys.RequestPath, Uri.UnescapeDataString(request.Url.AbsolutePath) },
                { OwinKeys.RequestQueryString, request.Url.Query.TrimStart('?') },
                { OwinKeys.RequestHeaders, headers },
                { OwinKeys.RequestBody, request.InputStream },
                { OwinKeys.ResponseHeaders, new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase) },
                { OwinKeys.CallCancelled, CancellationToken.None },
                { OwinKeys.IsLocal, request.IsLocal },
                { OwinKeys.RemoteIpAddress, request.RemoteEndPoint?.Address.ToString() },
            };
            if (request.IsSecureConnection)
            {
                environment[OwinKeys.ClientCertificate] = GetClientCertificate(context);
            }

            return environment;
        }

        /// <summary>
        /// The client certificate of the TLS connection, or null. Mono 6.8's HttpListener hands out the
        /// certificate object after the TLS layer has released it (every member throws "Certificate instance
        /// is empty"), while the connection's SslStream keeps a valid one on every request of the connection:
        /// it is reached through Mono's non-public HttpListenerContext.Connection and its SslStream. Where those
        /// are missing, the request's own certificate, which counts as none once released.
        /// </summary>
        private static X509Certificate2 GetClientCertificate(HttpListenerContext context)
        {
            try
            {
                var connection = ConnectionProperty?.GetValue(context);
                var sslStreamProperty = connection?.GetType().GetProperty("SslStream", BindingFlags.Instance | BindingFlags.NonPublic);
                if (sslStreamProperty != null)
                {
                    var remoteCertificate = (sslStreamProperty.GetValue(connection) as SslStream)?.RemoteCertificate;
                    return remoteCertificate == null ? null : new X509Certificate2(remoteCertificate.GetRawCertData());
                }
            }
            catch (Exception exception) when (exception is TargetInvocationException || exception is CryptographicException || exception is ObjectDisposedException)
            {
            }

            var certificate = context.Request.GetClientCertificate();
            try
            {
                return certificate != null && certificate.RawData.Length > 0 ? certificate : null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        private static void SendHeaders(HttpListenerResponse response, IDictionary<string, object> environment)
        {
            var owinResponse = new OwinResponse(environment);
            response.StatusCode = owinResponse.StatusCode;
            if (owinResponse.ReasonPhrase != null)
            {
                response.StatusDescription = owinResponse.ReasonPhrase;
            }

            foreach (var header in owinResponse.Headers)
            {
                var value = string.Join(",", header.Value);
                switch (header.Key.ToLowerInvariant())
                {
                    case "content-length":
                        response.ContentLength64 = long.Parse(value);
                        break;
                    case "content-type":
                        response.ContentType = value;
                        break;
                    case "transfer-encoding":
                        response.SendChunked = value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0;
                        break;
                    case "connection":
                        response.KeepAlive = value.IndexOf("close", StringComparison.OrdinalIgnoreCase) < 0;
                        break;
                    default:
                        foreach (var single in header.Value)
                        {
                            response.AppendHeader(header.Key, single);
                        }

                        break;
                }
            }
        }

        /// <summary>The response stream: the status and headers go out before the first byte.</summary>
        private sealed class ResponseBody : Stream
        {
            private readonly Stream _inner;
            private readonly Action _sendHeaders;

            public ResponseBody(Stream inner, Action sendHeaders)
            {
                _inner = inner;
                _sendHeaders = sendHeaders;
            }

            public bool Started { get; private set; }

            public void Start()
            {
                if (!Started)
                {
                    Started = true;
                    _sendHeaders();
                }
            }

            public override bool CanRead => false;

            public override bool CanSeek => false;

            public override bool CanWrite => true;

            public override long Length => throw new NotSupportedException();

            public override long Position
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public override void Flush()
            {
                Start();
                _inner.Flush();
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                Start();
                _inner.Write(buffer, offset, count);
            }

            public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
            {
                Start();
                return _inner.WriteAsync(buffer, offset, count, cancellationToken);
            }

            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
