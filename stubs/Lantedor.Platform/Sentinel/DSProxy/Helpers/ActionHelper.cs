// Stand-in for the host's Lantedor.Sentinel.DSProxy.Helpers.ActionHelper; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Unit;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    /// <summary>
    /// Builds the unit actions the client sends.
    /// </summary>
    public static class ActionHelper
    {
        public static BatchUnitRoutableActionBase CreateActionGenerateAndChangePassword(IDatastoreProxy proxy, IEnumerable<Guid> units) => new BatchUnitRoutableActionBase("GenerateAndChangePassword", units);

        public static BatchUnitRoutableActionBase CreateActionGetPasswordAttempts(IDatastoreProxy proxy, IEnumerable<Guid> units) => new BatchUnitRoutableActionBase("GetPasswordAttempts", units);

        public static BatchUnitRoutableActionBase CreateActionRecoverPassword(IDatastoreProxy proxy, IEnumerable<Guid> units) => new BatchUnitRoutableActionBase("RecoverPassword", units);

        public static SecurityDeskAction CreateActionDisplayEntity(IDatastoreProxy proxy, IList<Guid> monitors, IList<Guid> entities, bool interactive) => new SecurityDeskAction();
    }
}
