// Stand-in for the SDK's Lantedor.Sdk.Administration.Entities.CustomEntityTypeCapabilities (the host SDK is not shipped).
using System;

namespace Lantedor.Sdk.Administration.Entities
{
    /// <summary>
    /// What a registered custom entity type can do; combined with bitwise OR.
    /// </summary>
    [Flags]
    public enum CustomEntityTypeCapabilities
    {
        None = 0,
        ProvidesProperties = 1,
        ProvidesCommands = 2,
        CanRecordDiagnostics = 4,
        CanGenerateCustomEvents = 8,
        CanBackupConfiguration = 16
    }
}
