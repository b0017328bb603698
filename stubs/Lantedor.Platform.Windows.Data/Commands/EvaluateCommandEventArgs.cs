// Stand-in for the host's Lantedor.Synergis.Windows.Data.Commands.EvaluateCommandEventArgs; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Commands
{
    public class EvaluateCommandEventArgs
    {
    }
}
