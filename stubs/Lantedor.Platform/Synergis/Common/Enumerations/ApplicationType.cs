// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.ApplicationType; the host is not shipped.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ApplicationType
    {
        SecurityDesk,
        SystemManager,
        Config,
        ConfigurationTool,
        Maps,
        SynergisConfigToolX,
        Windows
    }
}
