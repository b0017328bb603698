// Stand-in for the host's Lantedor.Synergis.Common.Config.EventTypeData; the host is not shipped.
namespace Lantedor.Synergis.Common.Config
{
    public partial class EventTypeData
    {
    }
}
