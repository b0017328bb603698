/*
 * Sends recruitment and root-route requests to a remote machine through a SlaveProxy. A new proxy
 * is created for each call with the stored options and certificate validators, and each method's
 * finally block disposes it. Recruit maps the business request to the proxy model and turns
 * failures into a RecruitmentException. Its Error carries a RecruitmentErrorCodes value and a
 * message naming the machine address. Error codes read from the response body take priority over
 * ones derived from the status code.
 */
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.OnlineServiceProxy.Proxies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using TelroTo.Business.Model.Exceptions;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Models.Helper;
using TelroTo.OnlineServiceProxy.Models.Slave.Recruitment;
using TelroTo.OnlineServiceProxy.Security;
using Newtonsoft.Json.Linq;
using RecruitmentRequest = TelroTo.OnlineServiceProxy.Models.Slave.Recruitment.RecruitmentRequest;

namespace TelroTo.OnlineServiceProxy
{
    public class SlaveService : ISlaveService
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;
        private readonly SlaveProxyOptions _slaveProxyOptions;
        /// <summary>
        /// Passed unchanged to each SlaveProxy this service creates.
        /// </summary>
        private readonly IEnumerable<ICertificateValidator> _certificateValidators;

        public SlaveService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, SlaveServiceOptions slaveServiceOptions, IEnumerable<ICertificateValidator> certificateValidators)
        {
            _logHelperFactory = logHelperFactory;
            _loggerHelper = _logHelperFactory.CreateLoggerHelper("SlaveService");
            _mappingHelper = mappingHelper;
            _certificateValidators = certificateValidators;
            _slaveProxyOptions = _mappingHelper.Map<SlaveServiceOptions, SlaveProxyOptions>(slaveServiceOptions);
        }

        public void Recruit(Business.Model.Recruitment.RecruitmentRequest recruitmentRequest)
        {
            // Mapping runs before the try block, so a mapping failure escapes without being
            // wrapped in a RecruitmentException and no proxy is created.
            var proxyRecruitmentRequest = _mappingHelper.Map<Business.Model.Recruitment.RecruitmentRequest, RecruitmentRequest>(recruitmentRequest);

            var slaveProxy = CreateSlaveProxy();

            try
            {
                slaveProxy.Recruit(proxyRecruitmentRequest);
                return;
            }
            catch (System.Security.Authentication.AuthenticationException proxyException)
            {
                throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.RecruitmentCertificateError, "Recruitment result - unable to recruit machine, a certificate error has occurred for machine %%" + recruitmentRequest.MachineAddress + "%%"), proxyException);
            }
            catch (ProxyHttpException proxyException)
            {
                // Only the first error in the response body is used. When the body yields one, it
                // wins over the status code: a 400 whose body holds an error with its own code
                // throws that code rather than RecruitmentInvalidRequestError.
                var error = GetErrorsOrDefault<RecruitmentErrorCodes>(proxyException.ResponseContent).FirstOrDefault();
                if (error != null)
                {
                    throw new RecruitmentException(error, proxyException);
                }
                // Without a parsed error, 400, 408 and 404 get their own codes, and every other
                // status becomes RecruitmentUnknownError.
                switch (proxyException.StatusCode)
                {
                    case HttpStatusCode.BadRequest:
                        throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.RecruitmentInvalidRequestError, "Recruitment result - unable to recruit machine, invalid request %%" + recruitmentRequest.MachineAddress + "%%"), proxyException);
                    case HttpStatusCode.RequestTimeout:
                        throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.RecruitmentTimeoutError, "Recruitment result - unable to reach machine %%" + recruitmentRequest.MachineAddress + "%%"), proxyException);
                    case HttpStatusCode.NotFound:
                        throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.RecruitmentNotFoundError, "Recruitment result - unable to reach recruitment path, the GUS might be outdated on machine %%" + recruitmentRequest.MachineAddress + "%%"), proxyException);
                    default:
                        throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.RecruitmentUnknownError, "Recruitment result - unable to recruit machine, an unknown error has occurred for machine %%" + recruitmentRequest.MachineAddress + "%%"), proxyException);
                }
            }
            catch (Exception ex)
            {
                throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.RecruitmentUnknownError, "Recruitment result - unable to recruit machine, an unknown error has occurred for machine %%" + recruitmentRequest.MachineAddress + "%%"), ex);
            }
            finally
            {
                slaveProxy.Dispose();
            }
        }

        public void GetRoot()
        {
            var slaveProxy = CreateSlaveProxy();

            try
            {
                slaveProxy.GetRootRoute();
                return;
            }
            catch (ProxyHttpException proxyException)
            {
                // A 408 becomes a TimeoutException. Any other status is rethrown as a plain
                // Exception with the proxy's message, wrapping the original.
                if (proxyException.StatusCode == HttpStatusCode.RequestTimeout)
                {
                    throw new TimeoutException(proxyException.Message, proxyException);
                }
                throw new Exception(proxyException.Message, proxyException);
            }
            finally
            {
                slaveProxy.Dispose();
            }
        }

        private ISlaveProxy CreateSlaveProxy()
        {
            return new SlaveProxy(_logHelperFactory, _slaveProxyOptions, _certificateValidators);
        }

        /// <summary>
        /// Reads a JSON array of objects, each with ErrorCode and Message properties, and converts
        /// ErrorCode to T. If a property is missing, GetValue returns null and the next call
        /// throws; that is logged and yields an empty sequence, dropping any errors already read. A
        /// single object rather than an array has no JObject children and gives an empty list
        /// without logging.
        /// </summary>
        private IEnumerable<Error<T>> GetErrorsOrDefault<T>(JToken jToken) where T : struct, IConvertible
        {
            if (jToken == null)
            {
                return Enumerable.Empty<Error<T>>();
            }

            try
            {
                var jObjectEnumerable = jToken.Children<JObject>();
                var errorList = new List<Error<T>>();
                foreach (var jObject in jObjectEnumerable)
                {
                    var errorCode = jObject.GetValue("ErrorCode").ToObject<T>();
                    var message = jObject.GetValue("Message").ToString();
                    errorList.Add(new Error<T>(errorCode, message));
                }
                return errorList;
            }
            catch (Exception exception)
            {
                _loggerHelper.TraceError(exception, "Unable to deserialize JObject into a list of errors.");
                return Enumerable.Empty<Error<T>>();
            }
        }
    }
}
