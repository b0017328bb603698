// Stand-in for the host's Lantedor.Mapping.Controls.IVideoFileContent; the host is not shipped.
namespace Lantedor.Mapping.Controls
{
    /// <summary>
    /// A map content that plays a video file.
    /// </summary>
    public interface IVideoFileContent
    {
    }
}
