// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Commands.ICommandThunk; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Commands
{
    public interface ICommandThunk
    {
    }
}
