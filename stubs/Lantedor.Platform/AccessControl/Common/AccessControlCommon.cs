// Stand-in for the host's Lantedor.AccessControl.Common types that the device-extension contracts (004) name; the host is not shipped.
namespace Lantedor.AccessControl.Common
{
    public class FirmwareUpgradeResult
    {
    }

    public class OfflineLogsDownloadResult
    {
    }

    public class SpecializedOfflineSynchronizationInfo
    {
    }

    public enum ImportDESFireMessageType
    {
    }

    public enum ManualUnitEnrollmentState
    {
    }
}
