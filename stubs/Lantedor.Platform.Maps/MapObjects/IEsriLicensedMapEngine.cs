// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IEsriLicensedMapEngine, which was not shipped with the part.
using Lantedor.Platform.Windows.Controls.Maps;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// A map engine that needs an Esri licence.
    /// </summary>
    public interface IEsriLicensedMapEngine
    {
        void Initialize(EsriLicense license);
    }
}
