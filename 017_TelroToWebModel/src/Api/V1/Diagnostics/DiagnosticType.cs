namespace TelroTo.Web.Model.Api.V1.Diagnostics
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

        Inconclusive,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        Diagnostic = Success
    }
}
