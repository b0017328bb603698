// Stand-in for the host's Lantedor.Windows.Markup.ResxType; the host is not shipped.
namespace Lantedor.Windows.Markup
{
    public enum ResxType
    {
        String,
        Binary
    }
}
