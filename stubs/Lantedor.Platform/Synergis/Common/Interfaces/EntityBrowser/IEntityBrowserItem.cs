// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.EntityBrowser.IEntityBrowserItem; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.EntityBrowser
{
    public interface IEntityBrowserItem
    {
    }
}
