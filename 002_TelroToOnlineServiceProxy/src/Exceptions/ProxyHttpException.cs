/*
 * Exception for a failed HTTP call that keeps the status code and the response body as a JSON
 * token, so callers can read the server's error content; the message goes to the base exception.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Net.Http;

namespace TelroTo.OnlineServiceProxy.Exceptions
{
    public class ProxyHttpException : Exception
    {
        private readonly string _message;

        public HttpStatusCode StatusCode { get; set; }

        public JToken ResponseContent { get; set; }

        public ProxyHttpException(HttpStatusCode statusCode, JToken responseContent, string message) : base(message)
        {
            StatusCode = statusCode;
            ResponseContent = responseContent;
        }
    }
}
