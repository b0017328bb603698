// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IEntityBrowserService; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Builds the entity browser item of an entity.
    /// </summary>
    public interface IEntityBrowserService
    {
        IEntityBrowserItem BuildItem(IBOEntity entity, IEntityBrowserPresenter presenter);
    }
}
