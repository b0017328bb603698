using System;

namespace TelroTo.Common.Exceptions
{
    /// <summary>
    /// The online service cannot refresh the license of this system.
    /// </summary>
    public class LicenseRefreshNotSupported : Exception
    {
        public LicenseRefreshNotSupported(string message) : base(message)
        {
        }
    }
}
