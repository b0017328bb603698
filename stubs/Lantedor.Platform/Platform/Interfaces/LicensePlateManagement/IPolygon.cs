// Stand-in for the host's Lantedor.Platform.Interfaces.LicensePlateManagement.IPolygon; the host is not shipped.
using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    /// <summary>
    /// A region (polygon) of license plate management.
    /// </summary>
    public partial interface IPolygon : IAuditableListItem
    {
    }
}
