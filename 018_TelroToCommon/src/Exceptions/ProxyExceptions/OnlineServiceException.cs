using System;
using System.Collections.Generic;
using System.Net;

using TelroTo.Common.Models;

namespace TelroTo.Common.Exceptions.ProxyExceptions
{
    /// <summary>
    /// A request to another service failed with an HTTP status and the errors listed in the
    /// response.
    /// </summary>
    public class OnlineServiceException : Exception
    {
        public OnlineServiceException(HttpStatusCode statusCode, IEnumerable<Error<int>> responseErrors, string message, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
            ResponseErrors = responseErrors;
        }

        public HttpStatusCode StatusCode { get; }

        public IEnumerable<Error<int>> ResponseErrors { get; }
    }
}
