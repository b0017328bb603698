// Stand-in for the host's Lantedor.Synergis.Windows.Data.Tasks.IUserTask; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Tasks
{
    public partial interface IUserTask
    {
    }
}
