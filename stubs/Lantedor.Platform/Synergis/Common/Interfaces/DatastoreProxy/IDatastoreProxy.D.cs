// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial interface IDatastoreProxy
    {
        ISecurityManager SecurityManager { get; }

    }
}
