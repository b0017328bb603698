// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IEsriLicensedMapEngine, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// A map engine that needs an Esri licence.
    /// </summary>
    public partial interface IEsriLicensedMapEngine
    {
    }
}
