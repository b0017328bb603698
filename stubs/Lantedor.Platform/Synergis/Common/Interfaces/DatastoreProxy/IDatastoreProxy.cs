// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy; the host is not shipped.
using System;
using Lantedor.FeatureManagement;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.FileChache;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// The client's connection to the directory.
    /// </summary>
    public interface IDatastoreProxy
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

        Guid CurrentUserGuid { get; }

        bool IsLoggedOn { get; }

        event EventHandler<LogonStatusEventArgs> LogonStatus;

        IFileCacheManager FileCacheManager { get; }

        ISecurityManager SecurityManager { get; }
    }
}
