// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Settings.PasswordComplexitySettings; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Settings
{
    public class PasswordComplexitySettings
    {
    }
}
