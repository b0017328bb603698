// Stand-in for the host's Lantedor.Synergis.Common.Config.Enumerations; the host is not shipped.
namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public enum ESupervisedInput
    {
    }

    public enum OfflineLogsHint
    {
    }
}
