// Stand-in for the map module's own Lantedor.Platform.Maps.Tiles.TilesMapProvider, which was not shipped with the part.
using System;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.Projections;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// The tile provider of a map whose tiles the directory stores.
    /// </summary>
    public class TilesMapProvider : TilesMapProviderBase
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IBOMap m_map;

        public TilesMapProvider(string name, IDatastoreProxy proxy, IBOMap map, bool isGeoLocalized, double scale, int maxZoom)
        {
            Name = name;
            m_proxy = proxy;
            m_map = map;
            IsGeoLocalized = isGeoLocalized;
            Scale = scale;
            MaxZoom = maxZoom;
        }

        public override Guid Id => m_map?.EntityGuid ?? Guid.Empty;

        public override string Name { get; }

        public override PureProjection Projection => MercatorProjection.Instance;

        public override GMapProvider[] Overlays => new GMapProvider[] { this };

        public override bool IsGeoLocalized { get; set; }

        public override bool IsImage => !IsGeoLocalized;

        public double Scale { get; }

        public override double GetScale()
        {
            return Scale;
        }

        protected override PureImage GetImage(GPoint pos, int zoom)
        {
            return null;
        }
    }
}
