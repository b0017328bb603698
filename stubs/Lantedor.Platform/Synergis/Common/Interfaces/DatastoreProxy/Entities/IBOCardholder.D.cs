// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCardholder; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOCardholder
    {
        List<Guid> Credentials { get; }

        string FirstName { get; }

        string LastName { get; }
    }
}
