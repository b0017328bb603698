namespace Lantedor.UnitAssistant.Interface.Persistence
{
    /// <summary>
    /// How a persisted entity diagnostic is cleared. The part names no value of it.
    /// </summary>
    public enum AutoClearMode
    {
    }
}
