// Stand-in for the host's Lantedor.Synergis.Windows.Data.Commands.CommandHandlerCollection; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Commands
{
    public partial class CommandHandlerCollection
    {
    }
}
