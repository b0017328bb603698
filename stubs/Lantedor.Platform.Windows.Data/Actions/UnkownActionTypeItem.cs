// Stand-in for the host's Lantedor.Synergis.Windows.Data.Actions.UnkownActionTypeItem; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Synergis.Windows.Data.Actions
{
    /// <summary>
    /// An action type that the client does not know.
    /// </summary>
    public partial class UnkownActionTypeItem : ActionTypeItem
    {
        public ImageSource Icon { get; set; }
    }
}
