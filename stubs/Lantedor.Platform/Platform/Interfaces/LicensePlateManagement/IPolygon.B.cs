// Stand-in for the host's Lantedor.Platform.Interfaces.LicensePlateManagement.IPolygon; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    /// <summary>
    /// A region's vertices.
    /// </summary>
    public partial interface IPolygon : IEnumerable<XmlCoordinate>
    {
    }
}
