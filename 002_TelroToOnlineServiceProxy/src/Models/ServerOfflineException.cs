/*
 * Sealed exception carrying a message with the triggering HttpRequestException as inner exception.
 */
using System;
using System.Net.Http;

namespace TelroTo.OnlineServiceProxy.Models
{
    public sealed class ServerOfflineException : Exception
    {
        public ServerOfflineException(string message, HttpRequestException ex)
            : base(message, ex)
        {
        }
    }
}
