// Stand-in for the host's Lantedor.Windows.Controls.IMapControlContext; the host is not shipped.
namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// The map a control is placed on.
    /// </summary>
    public partial interface IMapControlContext
    {
    }
}
