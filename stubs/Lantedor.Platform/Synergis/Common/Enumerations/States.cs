// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.States; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The states an entity can be in.
    /// </summary>
    [Flags]
    public enum States
    {
        None = 0,
        Deleted = 1,
        Federated = 2,
        FromDirectorySynchronized = 4,
        Grant = 8,
        InDiagnostic = 16,
        PrivatePartition = 32,
        Shared = 64,
        Synchronized = 128
    }
}
