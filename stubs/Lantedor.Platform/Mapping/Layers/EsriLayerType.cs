// Stand-in for the host's Lantedor.Mapping.Layers.EsriLayerType and its IsTiled extension; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The kinds of Esri layers.
    /// </summary>
    public enum EsriLayerType
    {
        Dynamic,
        Tiled
    }

    public static class EsriLayerTypeExtensions
    {
        public static bool IsTiled(this EsriLayerType layerType)
        {
            return layerType == EsriLayerType.Tiled;
        }
    }
}
