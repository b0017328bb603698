// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Correlation.CorrelationSearchParameter; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Correlation
{
    /// <summary>
    /// One condition of a correlation query.
    /// </summary>
    public class CorrelationSearchParameter
    {
        public string FieldName { get; set; }

        public string Value { get; set; }
    }
}
