/*
 * Exception carrying an HTTP status code and a sequence of Error entries taken from a response.
 * The shorter overloads chain to the fuller forms and pass an empty error sequence. The overloads
 * without a message call the base constructor without one, so Message holds the default Exception
 * text. ResponseErrors keeps whatever sequence is passed in, replacing the empty default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace TelroTo.Web.Proxy.Exceptions
{
    public class ResponseException : Exception
    {
        public HttpStatusCode StatusCode { get; }
        public ResponseException(string message, HttpStatusCode statusCode) : this(message, statusCode, Enumerable.Empty<Error>()){ }
        public IEnumerable<Error> ResponseErrors { get; } = Enumerable.Empty<Error>();
        public ResponseException(string message, HttpStatusCode statusCode, IEnumerable<Error> responseErrors) : base(message)
        {
            this.StatusCode = statusCode;
            this.ResponseErrors = responseErrors;
        }

        public ResponseException(HttpStatusCode statusCode) : this(statusCode, Enumerable.Empty<Error>())
        {

        }

        public ResponseException(HttpStatusCode statusCode, IEnumerable<Error> responseErrors)
        {
            this.StatusCode = statusCode;
            this.ResponseErrors = responseErrors;
        }
    }
}
