// Stand-in for the host's Lantedor.Windows.Controls.EmoPopup; the host is not shipped.
using System.Windows.Controls.Primitives;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// The platform's popup.
    /// </summary>
    public class EmoPopup : Popup
    {
    }
}
