// Stand-in for the host's Lantedor.Windows.Controls.VectorButton; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// The platform's flat button drawn from a vector icon.
    /// </summary>
    public class VectorButton : Button
    {
    }
}
