/*
 * Exposes download-related operations by forwarding each call to a GusProxy that is built once in
 * the constructor from mapped options. Request and result models are mapped between the business
 * and proxy layers where their types differ. Every public method disposes that shared proxy in its
 * finally block, whether the call returned or threw. DownloadRequest and GetDownloadRequest turn a
 * ProxyHttpException into an OnlineServiceException that carries the HTTP status, the error list
 * parsed from the response body and a logged message. The other methods let exceptions propagate.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Models.Gus;
using TelroTo.OnlineServiceProxy.Proxies;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using CurrentDownloadInfo = TelroTo.Business.Model.CurrentDownloadInfo;
using GpackItemAndRegexWrapper = TelroTo.Business.Model.GpackItemAndRegexWrapper;

namespace TelroTo.OnlineServiceProxy
{
    public class GusService : IGusService
    {
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly GusServiceOptions _gusServiceOptions;
        private readonly IGusProxy _gusProxy;

        public GusService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, GusServiceOptions gusServiceOptions)
        {
            _mappingHelper = mappingHelper;
            _gusServiceOptions = gusServiceOptions;

            var gusProxyOptions = _mappingHelper.Map<GusServiceOptions, GusProxyOptions>(gusServiceOptions);
            _gusProxy = new GusProxy(logHelperFactory, gusProxyOptions);
            _logger = logHelperFactory.CreateLoggerHelper("GusService");
        }

        public CurrentDownloadInfo GetCurrentDownloadInfo()
        {
            try
            {
                var proxyCurrentDownloadInfo = _gusProxy.GetCurrentDownloadInfo();
                // Two model types share the name CurrentDownloadInfo. The alias at the top binds
                // the unqualified name to the business type, so Models.Gus.CurrentDownloadInfo
                // here is the proxy's result type.
                return _mappingHelper.Map<Models.Gus.CurrentDownloadInfo, CurrentDownloadInfo>(proxyCurrentDownloadInfo);
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public bool IsLocal()
        {
            try
            {
                return _gusProxy.IsLocal();
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public bool IsStandalone()
        {
            try
            {
                return _gusProxy.IsStandalone();
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public Guid DownloadRequest(int gpackId)
        {
            try
            {
                var downloadRequestEntry = new DownloadRequestEntry()
                {
                    GpackId = gpackId,
                };

                return _gusProxy.RequestDownload(downloadRequestEntry);
            }
            catch (ProxyHttpException proxyException)
            {
                // The response body is parsed into error models. If the body is absent or
                // unreadable, an empty sequence is used, so the message ends with an empty Errors=
                // list and errorDetails is mapped from an empty collection.
                var errors = GetErrorsOrDefault(proxyException.ResponseContent);
                // For gpackId 12 with two errors whose messages are A and B, the message reads:
                // Failed to perform download request for GpackId=12, Errors=A, B.
                var message = $"Failed to perform download request for GpackId={gpackId}, Errors={string.Join(", ", errors?.Select(x => x.Message))}";
                _logger.TraceError(proxyException, message);
                var errorDetails = _mappingHelper.Map<IEnumerable<Models.Error>, IEnumerable<Error<int>>>(errors);
                // The original ProxyHttpException is kept as the inner exception. Its status code
                // is passed through, so callers can tell, for example, a 404 from a 500.
                throw new Common.Exceptions.ProxyExceptions.OnlineServiceException(proxyException.StatusCode, errorDetails, message, proxyException);
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public DownloadRequest GetDownloadRequest(Guid id)
        {
            try
            {
                return _gusProxy.GetDownloadRequest(id);
            }
            catch (ProxyHttpException proxyException)
            {
                var errors = GetErrorsOrDefault(proxyException.ResponseContent);
                // Unlike DownloadRequest, this message leaves out the parsed error messages; they
                // reach callers only through errorDetails.
                var message = $"Failed to retrieve DownloadRequest={id}";
                _logger.TraceError(proxyException, message);
                var errorDetails = _mappingHelper.Map<IEnumerable<Models.Error>, IEnumerable<Error<int>>>(errors);
                throw new Common.Exceptions.ProxyExceptions.OnlineServiceException(proxyException.StatusCode, errorDetails, message, proxyException);
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public string LegacyGetDownloadToken()
        {
            try
            {
                return _gusProxy.LegacyGetDownloadToken();
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public bool LegacyHasDiskSpace(string fileUrl)
        {
            try
            {
                return _gusProxy.LegacyHasDiskSpace(fileUrl);
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public bool LegacyHasInternetConnection()
        {
            try
            {
                return _gusProxy.HasInternetConnection();
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        public string LegacyDownloadRequest(GpackItemAndRegexWrapper item)
        {
            try
            {
                // The wrapper is mapped to the proxy model type of the same name; the alias at the
                // top makes the unqualified name refer to the business type.
                var proxyItem = _mappingHelper.Map<GpackItemAndRegexWrapper, Models.Gus.GpackItemAndRegexWrapper>(item);

                return _gusProxy.LegacyDownloadRequest(proxyItem);
            }
            finally
            {
                _gusProxy.Dispose();
            }
        }

        /// <summary>
        /// Deserializes the response body as a JSON array of Models.Error. Null input gives an
        /// empty sequence without logging. A body of another shape, such as a single object, makes
        /// ToObject throw; that is logged and also yields an empty sequence.
        /// </summary>
        private IEnumerable<Models.Error> GetErrorsOrDefault(JToken jToken)
        {
            if (jToken == null)
            {
                return Enumerable.Empty<Models.Error>();
            }

            try
            {
                return jToken.ToObject<List<Models.Error>>();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Unable to deserialize JObject into a list errors.");
                return Enumerable.Empty<Models.Error>();
            }
        }
    }
}
