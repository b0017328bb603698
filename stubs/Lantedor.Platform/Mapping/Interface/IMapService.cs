// Stand-in for the host's Lantedor.Mapping.Interface.IMapService; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The workspace service of the maps: views, layers, area selection and image extraction.
    /// </summary>
    public interface IMapService
    {
        event EventHandler<ImageQueueItem> ImageExtracted;

        bool IsEntitySelectionPopupOpen { get; }

        void CloseEntitySelectionPopup();

        IEnumerable<Lantedor.Platform.Interfaces.Maps.IMapObjectView> CreateViews(IList<IMapObject> mapObjects, IMapContext context);

        void EnqueueImageExtraction(Guid mapId, Guid mapObjectId, Guid imageId);

        IEnumerable<IBOEntity> GetAreasFromEntities(IEnumerable<Guid> entities);

        IEnumerable<IBOEntity> GetAreasFromEntity(Guid entity);

        IBOEntity SelectAreaFromEntities(IEnumerable<Guid> entities);

        IBOEntity SelectAreaFromEntity(Guid entity);

        IEnumerable<ILayerDescriptor> GetLayers();
    }
}
