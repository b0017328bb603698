// Stand-in for the host's Lantedor.Windows.Data.ImageSize; the host is not shipped.
namespace Lantedor.Windows.Data
{
    public enum ImageSize
    {
        Small,
        Large
    }
}
