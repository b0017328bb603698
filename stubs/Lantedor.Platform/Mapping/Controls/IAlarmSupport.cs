// Stand-in for the host's Lantedor.Mapping.Controls.IAlarmSupport; the host is not shipped.
namespace Lantedor.Mapping.Controls
{
    /// <summary>
    /// A map view that shows an alarm state.
    /// </summary>
    public interface IAlarmSupport
    {
        int AlarmState { get; }
    }
}
