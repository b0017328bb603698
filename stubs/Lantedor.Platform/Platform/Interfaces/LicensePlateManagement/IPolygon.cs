// Stand-in for the host's Lantedor.Platform.Interfaces.LicensePlateManagement.IPolygon; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    /// <summary>
    /// A region (polygon) of license plate management.
    /// </summary>
    public interface IPolygon : IAuditableListItem, IEnumerable<XmlCoordinate>
    {
        string Name { get; set; }

        int Capacity { get; set; }

        Guid UniqueId { get; set; }
    }
}
