// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Unit.KnownActivityTypes; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    /// <summary>
    /// Activity-trail types of the unit password operations.
    /// </summary>
    public static class KnownActivityTypes
    {
        public static readonly Guid ChangeUnitPassword = Guid.NewGuid();
        public static readonly Guid GetPasswordChangeAttempts = Guid.NewGuid();
        public static readonly Guid RecoverUnitPassword = Guid.NewGuid();
    }
}
