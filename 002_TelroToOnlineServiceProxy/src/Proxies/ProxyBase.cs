/*
 * Wraps one HttpClient in blocking helpers for GET, HEAD, DELETE, POST and PUT calls against a
 * configured base address, or routes them through a second proxy address with X-Forwarded-*
 * headers. Each helper follows the same path: BuildUri makes the target, optional forwarding
 * headers are set on the shared default headers, the async call is awaited with .Result, per-call
 * headers are cleared except LanguageCode, and the status is checked. Failures become
 * ProxyHttpException, except authentication, trust and certificate-mismatch errors, which are
 * rethrown. The constructor sets Logger and CertificateValidators before calling the virtual
 * CreateHttpClient, because derived overrides use them.
 */
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Handlers;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Security;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Web;

namespace TelroTo.OnlineServiceProxy.Proxies
{
	public abstract class ProxyBase : IDisposable
	{
		/// <summary>
		/// May be null; then no base address, proxy address, language or timeout is applied, and
		/// GetWebProxy returns null.
		/// </summary>
		private readonly ProxyOptions _proxyOptions;

		protected readonly ILoggerHelper Logger;
		protected readonly ILogHelperFactory LogHelperFactory;
		protected readonly CertificateValidator CertificateValidatorHelper;
		protected readonly IEnumerable<ICertificateValidator> CertificateValidators;

		protected ProxyBase(ILogHelperFactory logHelperFactory, ProxyOptions proxyOptions, IEnumerable<ICertificateValidator> certificateValidators = null)
		{
			Logger = logHelperFactory.CreateLoggerHelper(nameof(ProxyBase));
			LogHelperFactory = logHelperFactory;
			_proxyOptions = proxyOptions;
			CertificateValidatorHelper = new CertificateValidator(LogHelperFactory);
			CertificateValidators = certificateValidators;
			// Runs the virtual CreateHttpClient inside the base constructor, before any derived
			// constructor body; the fields it reads must already be assigned above.
			Client = CreateHttpClient();
			if (_proxyOptions != null)
			{
				BaseAddress = _proxyOptions.BaseAddress;
				ProxyBaseAddress = _proxyOptions.ProxyBaseAddress;
				LanguageCode = _proxyOptions.LanguageCode;
				// A null option keeps the value the client already has, which is HttpClient's
				// default of 100 seconds.
				Timeout = _proxyOptions.Timeout ?? Timeout;
			}
		}

		#region Destructor and Dispose

		/// <summary>
		/// The finalizer passes false, so it disposes nothing; Logger and Client are released only
		/// through Dispose().
		/// </summary>
		~ProxyBase() => Dispose(false);

		public virtual void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Logger?.Dispose();
				Client?.Dispose();
			}
		}

		#endregion

		#region Properties

		/// <summary>The http client that will process the requests</summary>
		protected HttpClient Client { get; }

		/// <summary>BaseAddress uri scheme, address and port of the Lantedor Appstore Server</summary>
		protected Uri BaseAddress
		{
			// Stored on the HttpClient itself, which accepts a change only before its first
			// request is sent.
			get { return Client.BaseAddress; }
			set { Client.BaseAddress = value; }
		}

		/// <summary>BaseAddress uri scheme, address and port of the Wsc3 Proxy Site</summary>
		protected Uri ProxyBaseAddress { get; set; }

		/// <summary>the iso code language to send with each request</summary>
		protected string LanguageCode
		{
			// Kept as a default request header, so it goes out with every request, and it is the
			// one header ClearHeaders restores.
			get { return GetHeader("LanguageCode"); }
			set { SetHeader("LanguageCode", value); }
		}

		/// <summary>Timeout of the http client</summary>
		protected TimeSpan Timeout
		{
			get { return Client.Timeout; }
			// Like BaseAddress, HttpClient accepts a change only before its first request.
			set { Client.Timeout = value; }
		}

		/// <summary>
		/// Is it an Authenticated proxy
		/// </summary>
		protected virtual bool Authenticated => true;

		#endregion

		#region HttpClient and WebRequestHandler

		/// <summary>
		/// Creates a new HttpClient instance.
		/// </summary>
		/// <returns></returns>
		protected virtual HttpClient CreateHttpClient()
		{
			// Connects directly, with no system proxy, and accepts only server certificates with
			// no SSL policy errors; HttpClientFactory.Create puts RequestHandler in front of this
			// handler as a delegating handler.
			var webRequestHandler = new WebRequestHandler
			{
				UseProxy = false,
				ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None
			};

			return HttpClientFactory.Create(webRequestHandler, new RequestHandler());
		}

		/// <summary>
		/// Creates a new WebRequestHandler instance with Proxy.
		/// </summary>
		/// <returns></returns>
		protected WebRequestHandler GetWebRequestHandler()
		{
			var webRequestHandler = new WebRequestHandler();

			// Falls back to a plain handler with no proxy when the options carry no WebProxy, when
			// GetWebProxy returns null, or when setting it up throws.
			if (_proxyOptions?.WebProxy == null)
				return webRequestHandler;

			try
			{
				var webProxy = GetWebProxy();
				if (webProxy == null)
					return webRequestHandler;

				webRequestHandler.Proxy = webProxy;
				// PreAuthenticate makes later requests send the proxy credentials without waiting
				// for a challenge.
				webRequestHandler.PreAuthenticate = true;

				return webRequestHandler;
			}
			catch (Exception exception)
			{
				Logger.TraceError(exception, "Failed to set Web Proxy");
				return new WebRequestHandler();
			}
		}

		/// <summary>
		/// Retrieves the current proxy and its credentials.
		/// </summary>
		/// <returns></returns>
		protected System.Net.WebProxy GetWebProxy()
		{
			var webProxyOption = _proxyOptions?.WebProxy;
			if (webProxyOption == null)
				return null;

			try
			{
				// An invalid Address makes new Uri throw; the catch logs it and returns null,
				// which GetWebRequestHandler treats as no proxy.
				var webProxy = new System.Net.WebProxy
				{
					Address = new Uri(webProxyOption.Address),
					BypassProxyOnLocal = false
				};

				// With no UserCredentials, the process's default credentials are offered to the
				// proxy.
				if (webProxyOption.UserCredentials == null)
				{
					webProxy.UseDefaultCredentials = true;
				}
				else
				{
					webProxy.UseDefaultCredentials = false;
					webProxy.Credentials = new NetworkCredential(webProxyOption.UserCredentials.Username, webProxyOption.UserCredentials.Password);
				}

				return webProxy;
			}
			catch (Exception exception)
			{
				Logger.TraceError(exception, "Failed to set Web Proxy");
				return null;
			}
		}

		#endregion

		#region Headers

		/// <summary>
		/// Add HttpClient header. If it already exists, it replaces it.
		/// </summary>
		/// <param name="headerName">Header name</param>
		/// <param name="value">Header value</param>
		protected void SetHeader(string headerName, string value)
		{
			// Add appends a value to a header that already exists, so removing it first leaves
			// exactly one value.
			Client.DefaultRequestHeaders.Remove(headerName);
			Client.DefaultRequestHeaders.Add(headerName, value);
		}

		/// <summary>
		/// Retrieves the header value.
		/// </summary>
		/// <returns></returns>
		protected string GetHeader(string headerName)
		{
			// Returns only the first value when there are several, and null when the header is
			// absent.
			var hasHeader = Client.DefaultRequestHeaders.TryGetValues(headerName, out var values);

			if (!hasHeader)
				return null;

			return values.FirstOrDefault();
		}

		/// <summary>
		/// Sets headers for ProxyRequest
		/// </summary>
		private void SetProxyHeaders()
		{
			SetHeader("X-Forwarded-Host", BaseAddress.Host);
			SetHeader("X-Forwarded-Port", BaseAddress.Port.ToString());
			SetHeader("X-Forwarded-Proto", BaseAddress.Scheme);
		}

		#endregion

		#region Exceptions

		/// <summary>
		/// Extracts the Content of a response and validates its HTTP code
		/// </summary>
		/// <typeparam name="T">Response type</typeparam>
		/// <param name="result">Http response</param>
		/// <returns></returns>
		private T GetResponseContent<T>(HttpResponseMessage result)
		{
			// A success body is deserialized to T; any other status throws, after trying to read
			// the body as JSON for the exception payload.
			if (result.IsSuccessStatusCode)
				return result.Content.ReadAsAsync<T>().Result;

			JToken error;
			try
			{
				// A body that is empty or not JSON lands in the catch, and the exception then
				// carries a null payload.
				error = result.Content.ReadAsAsync<JToken>().Result;
			}
			catch (Exception e)
			{
				Logger.TraceError(e, "Unable to extract ResponseError");
				error = null;
			}

			// The message is the status enum name; for example, 404 gives NotFound.
			throw new ProxyHttpException(result.StatusCode, error, result.StatusCode.ToString("G"));
		}

		/// <summary>
		/// Handles all System.AggregateException 
		/// </summary>
		/// <param name="ae">Exception</param>
		private void HandleAggregateException(AggregateException ae)
		{
			// The predicate throws on the first inner exception, so Handle never returns normally
			// when there is at least one. Because the throw comes from inside the callers'
			// AggregateException catch, it skips their general catch block.
			ae.Handle(x =>
			{
				Logger.TraceWarning(x, x.Message);

				// HttpClient reports its own timeout as a cancelled task; it is mapped here to 408
				// RequestTimeout.
				if (x is TaskCanceledException)
					throw new ProxyHttpException(HttpStatusCode.RequestTimeout, null, HttpStatusCode.RequestTimeout.ToString("G"));

				if (x is HttpRequestException)
				{
					// A plain HttpClientHandler under Mono reports these without a WebException.
					if (x.InnerException is AuthenticationException) throw x.InnerException;
					if (x.InnerException is System.Net.Sockets.SocketException)
						throw new ProxyHttpException(HttpStatusCode.RequestTimeout, null, HttpStatusCode.RequestTimeout.ToString("G"));

					if (x.InnerException is WebException webException)
					{
						if (webException.InnerException is AuthenticationException) throw webException.InnerException;
						// A connect failure maps to 408, like a timeout. A trust failure is
						// rethrown unchanged, so callers can tell certificate problems apart. Any
						// other status falls through to the 500 below.
						switch (webException.Status)
						{
							case WebExceptionStatus.ConnectFailure:
								throw new ProxyHttpException(HttpStatusCode.RequestTimeout, null, HttpStatusCode.RequestTimeout.ToString("G"));

							case WebExceptionStatus.TrustFailure:
								throw webException;
						}
					}
				}
				else if (x is CertificateMismatchException) throw x;

				// Anything not matched above becomes a generic 500 InternalServerError with no
				// payload.
				throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
			});
		}

		/// <summary>
		/// Override method to handle an exception.
		/// If the method returns true handling the exception
		/// otherwise Exception is rewrited to a ProxyHttpException.
		/// </summary>
		/// <param name="exception">Exception</param>
		/// <returns>Returns true if handled</returns>
		protected virtual bool HandleException(Exception exception) => false;

		#endregion

		#region HttpFactory

		/// <summary>
		/// Used when sending request to a Wsc3Proxy
		/// Returns ProxyBaseAddress when set, otherwise BaseAddress
		/// </summary>
		/// <returns></returns>
		protected Uri GetBaseUriAddress() => (ProxyBaseAddress ?? BaseAddress);

		/// <summary>
		/// The Http Uri to send to the Wsc3 Proxy site targeting a certain Appstore Server
		/// </summary>
		/// <returns></returns>
		protected Uri GetUrlFowardedToProxy()
		{
			// The BaseAddress is a forwarded target only when a proxy address is set; otherwise
			// requests go straight to BaseAddress, so this returns null.
			if (ProxyBaseAddress != null)
				return BaseAddress;

			return null;
		}

		/// <summary>
		/// Merges the relative action route to the base address and add the query parameters
		/// </summary>
		/// <param name="actionUri">Proxy route</param>
		/// <param name="parameters">Query parameters</param>
		/// <returns></returns>
		private Uri BuildUri(string actionUri, NameValueCollection parameters = null)
		{
			var baseAddress = GetBaseUriAddress();

			var uriBuilder = new UriBuilder(baseAddress != null ? new Uri(baseAddress, actionUri) : new Uri(actionUri));
			// Keys and values are form-encoded, so a space becomes +: {q: "a b", n: "1"} gives
			// q=a+b&n=1.
			var query = parameters != null ? string.Join("&", parameters.AllKeys.Select(key => string.Format("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key])))) : string.Empty;
			// UriBuilder.Query includes the leading '?', which is trimmed so it is not doubled
			// when assigned back; a query already in actionUri is kept and the new pairs are
			// appended, e.g. a=1 plus b=2 gives a=1&b=2.
			var existingQuery = uriBuilder.Query.TrimStart('?');
			uriBuilder.Query = existingQuery.Length == 0 ? query : (query.Length == 0 ? existingQuery : existingQuery + "&" + query);

			return uriBuilder.Uri;
		}

		#endregion

		#region Http Shortcuts

		protected HttpResponseMessage Delete(string actionUri, NameValueCollection parameters = null)
		{
			try
			{
				var uri = BuildUri(actionUri, parameters);

				// The X-Forwarded headers go onto the shared default headers just before sending,
				// and only when the call is routed through the proxy site.
				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				// .Result blocks until the response arrives; a failure inside the task arrives
				// wrapped in an AggregateException.
				var result = Client.DeleteAsync(uri).Result;
				// Default headers other than LanguageCode are cleared after every call; the headers
				// are shared by every request on this client.
				ClearHeaders();
				// A non-success status throws ProxyHttpException here; the general catch rethrows
				// it unchanged because its type matches exactly.
				EnsureSuccessStatusCode(result);
				return result;
			}
			catch (AggregateException ae)
			{
				// Whatever this throws leaves the method directly; the next catch block does not
				// see it.
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				// If an override of HandleException returns true, the error is swallowed and null
				// is returned. Otherwise only the exact types ProxyHttpException and
				// AuthenticationException pass through; their subclasses and every other exception
				// become a 500.
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			// Reached only when HandleException handled the error, or when the AggregateException
			// had no inner exceptions.
			return null;
		}

		protected HttpResponseMessage Get(string actionUri, NameValueCollection parameters = null)
		{
			try
			{
				var uri = BuildUri(actionUri, parameters);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var result = Client.GetAsync(uri).Result;
				ClearHeaders();
				EnsureSuccessStatusCode(result);
				return result;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return null;
		}

		protected HttpResponseMessage Head(string actionUri, NameValueCollection parameters = null)
		{
			try
			{
				var uri = BuildUri(actionUri, parameters);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var message = new HttpRequestMessage(HttpMethod.Head, uri);
				// ResponseHeadersRead completes as soon as the headers arrive, which fits HEAD
				// because it has no body.
				var result = Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead).Result;
				ClearHeaders();
				EnsureSuccessStatusCode(result);
				return result;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return null;
		}

		protected TResult Get<TResult>(string actionUri, NameValueCollection parameters = null)
		{
			try
			{
				var uri = BuildUri(actionUri, parameters);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var result = Client.GetAsync(uri).Result;
				// GetResponseContent checks the status and deserializes in one step, so no
				// separate EnsureSuccessStatusCode call is made here.
				var responseContent = GetResponseContent<TResult>(result);
				ClearHeaders();
				return responseContent;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			// Returned only when HandleException handled the failure or no inner exception was
			// present.
			return default(TResult);
		}

		protected TResult PostJson<TPost, TResult>(string actionUri, TPost value)
		{
			try
			{
				var uri = BuildUri(actionUri);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				// PostAsJsonAsync serializes value to a JSON body; PutJson follows the same shape
				// with PUT.
				var result = Client.PostAsJsonAsync(uri, value).Result;
				var responseContent = GetResponseContent<TResult>(result);
				ClearHeaders();
				return responseContent;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return default(TResult);
		}

		protected HttpResponseMessage PostJson<TPost>(string actionUri, TPost value)
		{
			try
			{
				var uri = BuildUri(actionUri);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var result = Client.PostAsJsonAsync(uri, value).Result;
				ClearHeaders();
				EnsureSuccessStatusCode(result);
				return result;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return null;
		}

		private static void EnsureSuccessStatusCode(HttpResponseMessage result)
		{
			if (!result.IsSuccessStatusCode)
				throw new ProxyHttpException(result.StatusCode, null, result.StatusCode.ToString("G"));
		}

		protected TResult Post<TResult>(string actionUri, HttpContent value)
		{
			try
			{
				var uri = BuildUri(actionUri);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var result = Client.PostAsync(uri, value).Result;
				var responseContent = GetResponseContent<TResult>(result);
				ClearHeaders();

				return responseContent;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return default(TResult);
		}

		protected HttpResponseMessage Post(string actionUri, HttpContent value)
		{
			try
			{
				var uri = BuildUri(actionUri);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var result = Client.PostAsync(uri, value).Result;
				// On failure this throws a ProxyHttpException carrying the parsed JSON error body,
				// so EnsureSuccessStatusCode below is reached only on success.
				if (!result.IsSuccessStatusCode)
					GetResponseContent<JToken>(result);
				ClearHeaders();
				EnsureSuccessStatusCode(result);

				return result;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}

			return null;
		}

		protected HttpResponseMessage PostWithCompression(string actionUri, HttpContent value)
		{
			try
			{
				var uri = BuildUri(actionUri);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				// The whole body is buffered in memory before it is compressed.
				byte[] content = value.ReadAsByteArrayAsync().Result;
				using (var zipped = new MemoryStream())
				{
					// leaveOpen is true, so disposing the GZipStream writes the gzip trailer
					// without closing the MemoryStream that is sent next.
					using (var zip = new GZipStream(zipped, CompressionMode.Compress, true))
					{
						zip.Write(content, 0, content.Length);
					}
					// Rewinds so that StreamContent reads the compressed bytes from the start.
					zipped.Position = 0;

					using (StreamContent compressedContent = new StreamContent(zipped))
					{
						// Content-Type is set to application/json whatever the original content
						// declared, and the gzip Content-Encoding tells the server to decompress
						// the body.
						compressedContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						compressedContent.Headers.ContentEncoding.Add("gzip");

						var result = Client.PostAsync(uri, compressedContent).Result;
						ClearHeaders();
						EnsureSuccessStatusCode(result);

						return result;
					}
				}
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return null;
		}

		protected TResult PutJson<TPut, TResult>(string actionUri, TPut value)
		{
			try
			{
				var uri = BuildUri(actionUri);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var result = Client.PutAsJsonAsync(uri, value).Result;
				var responseContent = GetResponseContent<TResult>(result);
				ClearHeaders();
				return responseContent;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return default(TResult);
		}

		protected HttpResponseMessage PutJson<TPut>(string actionUri, TPut value)
		{
			try
			{
				var uri = BuildUri(actionUri);

				if (ProxyBaseAddress != null)
					SetProxyHeaders();

				var result = Client.PutAsJsonAsync(uri, value).Result;
				ClearHeaders();
				EnsureSuccessStatusCode(result);
				return result;
			}
			catch (AggregateException ae)
			{
				HandleAggregateException(ae);
			}
			catch (Exception exception)
			{
				if (!HandleException(exception))
				{
					if (exception.GetType() == typeof(ProxyHttpException))
						throw;

					if (exception.GetType() == typeof(AuthenticationException))
						throw;

					throw new ProxyHttpException(HttpStatusCode.InternalServerError, null, HttpStatusCode.InternalServerError.ToString("G"));
				}
			}
			return null;
		}

		protected void ClearHeaders()
		{
			// Reads LanguageCode first because Clear removes every default header, then restores
			// it; headers set for one call, such as the X-Forwarded ones, last only until this
			// runs.
			var languageCode = LanguageCode;
			Client.DefaultRequestHeaders.Clear();
			if (languageCode != null)
				LanguageCode = languageCode;
		}

		/// <summary>
		/// Creates an HTTPs uri target for a SlaveServer
		/// </summary>
		/// <returns></returns>
		protected Uri GetBaseAddress(string address)
		{
			if (!Uri.TryCreate($"https://{address}:{GlobalConstants.GetHttpsWebApiPort()}/", UriKind.Absolute, out var uri))
				return null;

			return uri;
		}

		#endregion
	}
}
