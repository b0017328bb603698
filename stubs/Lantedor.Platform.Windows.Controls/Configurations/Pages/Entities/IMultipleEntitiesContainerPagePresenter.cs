// Stand-in for the host's Lantedor.Platform.Windows.Controls.Configurations.Pages.Entities.IMultipleEntitiesContainerPagePresenter; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Configurations.Pages.Entities
{
    public interface IMultipleEntitiesContainerPagePresenter
    {
    }
}
