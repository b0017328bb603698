// Stand-in for the host's Lantedor.Platform.Interfaces.LicensePlateManagement.IPolygon; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    /// <summary>
    /// The vertices of the region, with its name and capacity.
    /// </summary>
    public partial interface IPolygon : IEnumerable<XmlCoordinate>
    {
        string Name { get; set; }

        int Capacity { get; set; }

        Guid UniqueId { get; set; }
    }
}
