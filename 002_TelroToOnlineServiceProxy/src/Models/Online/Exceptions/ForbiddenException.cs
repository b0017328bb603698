using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Exceptions
{
    public class ForbiddenException : Exception
    {
        /// <summary>
        /// Always carries the fixed message "Access forbidden".
        /// </summary>
        public ForbiddenException() : base("Access forbidden")
        {
        }
    }
}
