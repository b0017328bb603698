using System;

namespace TelroTo.Common.Exceptions
{
    /// <summary>
    /// The online service found the system's license up to date.
    /// </summary>
    public class LicenseRefreshNotNeededException : Exception
    {
        public LicenseRefreshNotNeededException(string message) : base(message)
        {
        }
    }
}
