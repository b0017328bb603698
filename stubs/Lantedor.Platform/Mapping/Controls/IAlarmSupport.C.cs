// Stand-in for the host's Lantedor.Mapping.Controls.IAlarmSupport; the host is not shipped.
namespace Lantedor.Mapping.Controls
{
    public partial interface IAlarmSupport
    {
        int AlarmState { get; }
    }
}
