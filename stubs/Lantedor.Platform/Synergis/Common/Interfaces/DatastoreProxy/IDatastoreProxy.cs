// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy; the host is not shipped.
using System;
using Lantedor.FeatureManagement;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// The client's connection to the directory.
    /// </summary>
    public partial interface IDatastoreProxy
    {
        IEntityManager EntityManager { get; }

        IEventManager EventManager { get; }

        IRequestManager RequestManager { get; }

        IReportManager ReportManager { get; }

        IFeatureFlagManager FeatureFlagManager { get; }

        ILoginManager Login { get; }

        ApplicationType ApplicationType { get; }

        /// <summary>
        /// True when entity names must not be shown (privacy mode).
        /// </summary>
        bool ObfuscateEntityNames { get; }

        /// <summary>
        /// Raised for each routable (action, event...) the directory sends to this client.
        /// </summary>
        event EventHandler<RoutableReceivedEventArgs> RoutableReceived;

        event EventHandler<LoggedOnEventArgs> LoggedOn;

        event EventHandler<LoggingOffEventArgs> LoggingOff;

        event EventHandler<LoggedOffEventArgs> LoggedOff;
    }
}
