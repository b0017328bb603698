/*
 * Exception for cloud service failures. Depending on which constructor is used, it carries either
 * an HTTP status code or a cloud-specific error code.
 */
using System;
using System.Net;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public class CloudException : Exception
    {
        public enum ErrorCode
        {
            UnableToConnect = 1000,
            MessageParsing = 1001,
            Other = 1002,
            NoData = 1003,
        }

        /// <summary>
        /// Set only by the status-code constructors; otherwise it stays at 0, which is not a real
        /// HTTP status.
        /// </summary>
        public HttpStatusCode StatusCode { get; }
        /// <summary>
        /// Starts as Other, and only the constructors that take an ErrorCode replace it. An
        /// exception built from a status code therefore reports Other here.
        /// </summary>
        public ErrorCode CloudErrorCode { get; protected set; } = ErrorCode.Other;

        public CloudException(string message) : base(message)
        {
        }

        public CloudException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public CloudException(ErrorCode errorCode, string message, Exception innerException) : base(message, innerException)
        {
            CloudErrorCode = errorCode;
        }

        public CloudException(ErrorCode errorCode, string message) : base(message)
        {
            CloudErrorCode = errorCode;
        }
        
        public CloudException(HttpStatusCode statusCode, string message, Exception innerException) : base(message, innerException)
        {
            StatusCode = statusCode;
        }
    }
}
