// Stand-in for the host's Lantedor.Utils.Utilities; the host is not shipped.
namespace Lantedor.Utils
{
    public static partial class Utilities
    {
        public static string RemoveDiacritics(string text) => text;
    }
}
