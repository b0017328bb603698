// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.Criteria; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Criterias
{
    public class Criteria
    {
    }
}
