// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// A map entity: its image or provider, georeference, default view, floors, walls and map objects.
    /// </summary>
    public interface IBOMap : IBOEntity
    {
        Guid AssociatedArea { get; }

        uint BackgroundColor { get; }

        bool Crop { get; }

        int DPI { get; }

        MapViewXml DefaultView { get; }

        IDictionary<Guid, MapFloorData> FloorInfo { get; }

        bool GeoLocalized { get; }

        GeoReference GeoReference { get; }

        bool HideEmptyLayers { get; }

        bool IsMapImage { get; }

        bool IsSynchronizing { get; }

        bool LockDisplay { get; }

        bool LockZoom { get; }

        IMapObjectCollection MapObjects { get; }

        int MaxZoom { get; }

        Guid ProviderId { get; }

        double ScaleFactor { get; }

        List<ISpecificMapConfiguration> SpecificMaps { get; }

        BitmapSource Thumbnail { get; }

        Guid ThumbnailId { get; }

        WallInfo WallInfo { get; }
    }
}
