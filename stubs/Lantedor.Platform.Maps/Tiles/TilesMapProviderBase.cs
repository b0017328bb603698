// Stand-in for the map module's own Lantedor.Platform.Maps.Tiles.TilesMapProviderBase, which was not shipped with the part.
using GMap.NET;
using GMap.NET.MapProviders;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Base of the tile providers of the maps: the tiles come from <see cref="GetImage"/>.
    /// </summary>
    public abstract class TilesMapProviderBase : GMapProvider
    {
        protected TilesMapProviderBase()
            : base(false)
        {
        }

        public abstract bool IsGeoLocalized { get; set; }

        public abstract bool IsImage { get; }

        public abstract double GetScale();

        public override PureImage GetTileImage(GPoint pos, int zoom)
        {
            return GetImage(pos, zoom);
        }

        protected abstract PureImage GetImage(GPoint pos, int zoom);
    }
}
