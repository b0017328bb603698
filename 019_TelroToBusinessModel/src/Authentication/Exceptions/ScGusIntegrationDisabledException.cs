using System;

namespace TelroTo.Business.Authentication.Exceptions
{
    /// <summary>
    /// A Security Center login was refused because the Security Center integration of the GUS is
    /// disabled.
    /// </summary>
    public class ScGusIntegrationDisabledException : Exception
    {
        public ScGusIntegrationDisabledException(string message) : base(message)
        {
        }
    }
}
