// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationManager; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    /// <summary>
    /// The correlation engine of the role, set up once per process.
    /// </summary>
    public static class CorrelationManager
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(IDatastoreProxy proxy, Guid roleId)
        {
            IsInitialized = true;
        }
    }
}
