// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.CriteriaSummary; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Criterias
{
    public partial class CriteriaSummary
    {
        public CriteriaSummary(string text)
            : this(null, text)
        {
        }
    }
}
