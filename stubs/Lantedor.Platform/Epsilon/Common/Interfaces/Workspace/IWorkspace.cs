// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace (the client workspace); the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Workspace.Options;
using Lantedor.Workspace.Services;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Monitors;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public partial interface IWorkspace
    {
        IDatastoreProxy Proxy { get; }

        bool IsConnected { get; }

        ApplicationType ApplicationType { get; }

        IOptionsManager Options { get; }

        IPrivilegeManager Privileges { get; }

        IServiceManager Services { get; }

        event EventHandler<LoggedOffEventArgs> Disconnected;

        IMonitor ActiveMonitor { get; set; }

        IEnumerable<IMonitor> Monitors { get; }

        bool IsMultipleMonitor { get; set; }

        bool MonitorHasNoMinSize { get; }

        bool IsInitialized { get; }

        bool IsOfflineMode { get; }

        bool IsIdleMode { get; }

        event EventHandler<Lantedor.Platform.Setup.InitializedEventArgs> Initialized;
    }
}
