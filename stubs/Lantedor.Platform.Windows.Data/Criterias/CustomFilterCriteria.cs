// Stand-in for the host's Lantedor.Synergis.Windows.Data.Criterias.CustomFilterCriteria; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Criterias
{
    /// <summary>
    /// The criteria of a filter that a plug-in defines; Value holds the plug-in's own criteria, null while
    /// it has none.
    /// </summary>
    public class CustomFilterCriteria : Criteria
    {
        public object Value { get; set; }
    }
}
