// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial interface IDatastoreProxy
    {
        Guid CurrentUserGuid { get; }

        bool IsLoggedOn { get; }

        event EventHandler<LogonStatusEventArgs> LogonStatus;
    }
}
