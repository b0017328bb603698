// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.TickInterval; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces
{
    public partial class TickInterval
    {
    }
}
