using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Synergis.Reporting.AutoVu.Workspace
{
    /// <summary>
    /// A zone made of polygons (lots), such as a geofence zone.
    /// </summary>
    public interface ISupportPolygons
    {
        PolygonCollection Polygons { get; }
    }
}
