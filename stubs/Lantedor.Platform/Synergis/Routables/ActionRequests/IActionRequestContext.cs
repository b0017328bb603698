// Stand-in for the host's Lantedor.Synergis.Routables.ActionRequests.IActionRequestContext; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.ActionRequests
{
    public interface IActionRequestContext
    {
        IEnumerable<Guid> Recipients { get; }
    }
}
