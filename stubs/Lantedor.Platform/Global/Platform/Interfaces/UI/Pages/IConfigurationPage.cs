// Stand-in for the host's Platform.Interfaces.UI.Pages.IConfigurationPage; the host is not shipped.
namespace Platform.Interfaces.UI.Pages
{
    /// <summary>
    /// The page of the configuration tool.
    /// </summary>
    public interface IConfigurationPage
    {
    }
}
