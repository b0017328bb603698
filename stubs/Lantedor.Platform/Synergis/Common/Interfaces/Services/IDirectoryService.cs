// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IDirectoryService; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Workspace.Extensions;
using System;
using System.Security;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDirectoryService
    {
        IDatastoreProxy Proxy { get; }

        event EventHandler<LoggedOnEventArgs> BeforeLoggedOn;

        event EventHandler<LoggedOffEventArgs> LoggedOff;

        event EventHandler<LogonFailedEventArgs> LogonFailed;

        event EventHandler<LogonProgressEventArgs> LogonProgress;

        event EventHandler<LogonStatusEventArgs> LogonStatus;

        bool LogOn(string username, SecureString password, string directory, bool useWindowsCredential, string supervisorName, SecureString supervisorPassword);

        void LogOff();

        void CancelLogOn();

        void ShowLogIn();

        void SetCurrentDomainLoginInfo(DomainLoginInfo domainLoginInfo);

        void ResumeFromIdleMode();

        void HandleLogonFailFromIdleMode();
    }
}
