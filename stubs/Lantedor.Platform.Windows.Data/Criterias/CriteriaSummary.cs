// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.CriteriaSummary; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Criterias
{
    public class CriteriaSummary
    {
    }
}
