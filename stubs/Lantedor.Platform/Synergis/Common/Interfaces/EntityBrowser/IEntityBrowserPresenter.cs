// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.EntityBrowser.IEntityBrowserPresenter; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.EntityBrowser
{
    public interface IEntityBrowserPresenter
    {
    }
}
