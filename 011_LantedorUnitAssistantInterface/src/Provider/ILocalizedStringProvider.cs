namespace Lantedor.UnitAssistant.Interface.Provider
{
    /// <summary>
    /// Gives the text of a string resource in the current language.
    /// </summary>
    public interface ILocalizedStringProvider
    {
        string GetString(int resourceId);
    }
}
