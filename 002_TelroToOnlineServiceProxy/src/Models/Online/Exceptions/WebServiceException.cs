/*
 * Exception that carries the web service's numeric error code alongside the message.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Exceptions
{
    public class WebServiceException : Exception
    {
        public int ErrorCode { get; }

        public WebServiceException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
