// Stand-in for the host's Lantedor.Drawing.Extensions.ColorExtensions; the host is not shipped.
namespace Lantedor.Drawing.Extensions
{
    /// <summary>
    /// Conversions of colors.
    /// </summary>
    public static partial class ColorExtensions
    {
    }
}
