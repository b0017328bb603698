// Stand-in for the host's Lantedor.Platform.Correlation.Helpers.ParameterComparison; the host is not shipped.
namespace Lantedor.Platform.Correlation.Helpers
{
    public enum ParameterComparison
    {
        EqualTo,
        GreaterThanOrEqualTo,
        Contains,
        Like
    }
}
