// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.RunningState; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum RunningState
    {
        NotRunning,
        Running,
        Warning,
        Activated,
        Stopped,
        Unknown
    }
}
