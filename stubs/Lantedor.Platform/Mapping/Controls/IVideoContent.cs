// Stand-in for the host's Lantedor.Mapping.Controls.IVideoContent; the host is not shipped.
namespace Lantedor.Mapping.Controls
{
    /// <summary>
    /// A map content that plays video.
    /// </summary>
    public partial interface IVideoContent
    {
    }
}
