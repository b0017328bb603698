// Stand-in for the host's Platform.Interfaces.UI.Pages.SubPagesCategory; the host is not shipped.
namespace Platform.Interfaces.UI.Pages
{
    public enum SubPagesCategory
    {
        None
    }
}
