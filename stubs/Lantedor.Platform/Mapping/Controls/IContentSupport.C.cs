// Stand-in for the host's Lantedor.Mapping.Controls.IContentSupport; the host is not shipped.
namespace Lantedor.Mapping.Controls
{
    public partial interface IContentSupport
    {
        void ShowContent();
    }
}
