// Stand-in for the host's Platform.Interfaces.UI.Pages.IEntityConfigurationPage; the host is not shipped.
namespace Platform.Interfaces.UI.Pages
{
    /// <summary>
    /// An additional configuration page of an entity.
    /// </summary>
    public interface IEntityConfigurationPage
    {
    }
}
