// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Reporting.Warning; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public partial class Warning
    {
    }
}
