// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace (the client workspace); the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Workspace.Options;
using Lantedor.Workspace.Services;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public interface IWorkspace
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

        ICommandManager CommandManager { get; }

        IComponentManager Components { get; }
    }
}
