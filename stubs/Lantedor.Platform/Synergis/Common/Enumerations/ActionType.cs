// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.ActionType; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ActionType
    {
        None,
        ChangeMapLevel,
        CustomAction,
        ReadFromFieldedLPR,
        SendEntityToSecurityDesk,
        SnmpAlert,
        ThreatLevelSet
    }
}
