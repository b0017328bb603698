// Stand-in for the base library's Lantedor.Diagnostics.Logging.EnabledLogger (one enabled log level); the maker's base libraries are not shipped.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public partial struct EnabledLogger
    {
        public void Trace(Exception exception)
        {
        }
    }
}
