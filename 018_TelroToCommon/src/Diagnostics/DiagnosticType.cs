namespace TelroTo.Common.Diagnostics
{
    /// <summary>
    /// Outcome of a diagnostic check.
    /// </summary>
    public enum DiagnosticType
    {
        None,
        Success,
        Error,
        Warning,
        Inconclusive
    }
}
