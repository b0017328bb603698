// Stand-in for the base library's Lantedor.Diagnostics.Logging.ILogger; the maker's base libraries are not shipped.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public partial interface ILogger
    {
        void TraceInformation(Exception exception, string message);

        void TraceError(string message);
    }
}
