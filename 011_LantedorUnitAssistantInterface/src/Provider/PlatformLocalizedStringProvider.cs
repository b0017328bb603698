using Lantedor.Sentinel.Resources;

namespace Lantedor.UnitAssistant.Interface.Provider
{
    /// <summary>
    /// Reads the strings from the platform's language tables.
    /// </summary>
    public class PlatformLocalizedStringProvider : ILocalizedStringProvider
    {
        public string GetString(int resourceId)
        {
            return TLanguage.GetString(resourceId);
        }
    }
}
