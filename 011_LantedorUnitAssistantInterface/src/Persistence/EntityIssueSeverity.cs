namespace Lantedor.UnitAssistant.Interface.Persistence
{
    /// <summary>
    /// Severity of a persisted entity diagnostic. The part names no value of it.
    /// </summary>
    public enum EntityIssueSeverity
    {
    }
}
