// Stand-in for the host's Lantedor.Synergis.Windows.Data.Actions.IActionConfigCtl; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Actions
{
    public interface IActionConfigCtl
    {
    }
}
