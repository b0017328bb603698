// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Translater; the host is not shipped.
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Synergis.Common.Interfaces
{
    public static class Translater
    {
        /// <summary>
        /// The string resource id that describes the logon result.
        /// </summary>
        public static int TranslateEnumeration(LogonResult result) => 0;
    }
}
