// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Diagnostic.DiagnosticLogItem; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    /// <summary>
    /// One line of a diagnostic ('Test Actions') log.
    /// </summary>
    public class DiagnosticLogItem
    {
        public DiagnosticLogItem(string message, Result result, string details)
        {
            Message = message;
            Result = result;
            Details = details;
        }

        public string Message { get; }

        public Result Result { get; }

        public string Details { get; }
    }
}
