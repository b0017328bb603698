// Stand-in for the SDK's Lantedor.Sdk.Diagnostics.Logging.Core.Logger (the host SDK is not shipped); writes to System.Diagnostics.Trace.
using System.Diagnostics;

namespace Lantedor.Sdk.Diagnostics.Logging.Core
{
    public class Logger
    {
        private readonly string _source;

        private Logger(string source)
        {
            _source = source;
        }

        public static Logger CreateInstanceLogger(object instance)
        {
            return new Logger(instance.GetType().FullName);
        }

        public void TraceError(string message)
        {
            Trace.TraceError(_source + ": " + message);
        }
    }
}
