// Stand-in for the host's Lantedor.Sentinel.DSProxy.Helpers.ActionHelper; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static partial class ActionHelper
    {
        public static SecurityDeskAction CreateActionDisplayEntity(IDatastoreProxy proxy, IList<Guid> monitors, IList<Guid> entities, bool interactive) => new SecurityDeskAction();
    }
}
