// Stand-in for the host's Lantedor.Synergis.Common.StringSearchMode; the host is not shipped.
namespace Lantedor.Synergis.Common
{
    public enum StringSearchMode
    {
        Begin,
        Contains,
        Partial
    }
}
