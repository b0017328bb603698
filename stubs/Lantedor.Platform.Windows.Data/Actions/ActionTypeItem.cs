// Stand-in for the host's Lantedor.Synergis.Windows.Data.Actions.ActionTypeItem; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.Actions
{
    public class ActionTypeItem
    {
    }
}
