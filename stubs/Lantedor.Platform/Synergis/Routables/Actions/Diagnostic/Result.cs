// Stand-in for the host's Lantedor.Synergis.Routables.Actions.Diagnostic.Result; the host is not shipped.
namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    public enum Result
    {
        Succeeded,
        Warning,
        Failed
    }
}
