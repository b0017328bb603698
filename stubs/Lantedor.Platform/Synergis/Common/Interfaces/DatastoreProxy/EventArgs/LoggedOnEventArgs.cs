// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LoggedOnEventArgs : System.EventArgs
    {
        public string Server { get; set; }

        public Enum LicenseValidationResult { get; set; }

        public bool LicenseIsValid() => false;
    }
}
