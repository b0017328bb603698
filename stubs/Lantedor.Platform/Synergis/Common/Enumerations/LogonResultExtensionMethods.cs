// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.LogonResultExtensionMethods; the host is not shipped.
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Synergis.Common.Enumerations
{
    public static class LogonResultExtensionMethods
    {
        public static bool IsErroneous(LogonResult result) => false;

        public static string GetLocalizedString(this LogonResult result) => result.ToString();
    }
}
