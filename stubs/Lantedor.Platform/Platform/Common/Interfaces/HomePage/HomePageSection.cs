// Stand-in for the host's Lantedor.Platform.Common.Interfaces.HomePage.HomePageSection; the host is not shipped.
namespace Lantedor.Platform.Common.Interfaces.HomePage
{
    public enum HomePageSection
    {
        Tasks
    }
}
