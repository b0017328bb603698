// Stand-in for the host's Lantedor.Mapping.Controls.IContentSupport; the host is not shipped.
namespace Lantedor.Mapping.Controls
{
    /// <summary>
    /// A map view that shows content.
    /// </summary>
    public interface IContentSupport
    {
        void ShowContent();
    }
}
