using System.Xml.Serialization;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Maps.Common;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// This class represents a polygon.
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE120", typeof(PolygonSerializedData))]
    public class MOPolygon : MOShape
    {
        #region Properties
        /// <summary>
        /// Saved and restored through PolygonSerializedData; the default false means a closed
        /// polygon.
        /// </summary>
        public bool IsPolyline { get; set; }

        /// <summary>
        /// Gets the layer id of the MapObject
        /// </summary>
        public override System.Guid LayerId => MapsHelper.GetLayerIdForEntityType(GetEntityType());

        /// <summary>
        /// The type of the object.
        /// </summary>
        public override System.Guid Type => EntityTypeId.Polygon;
        #endregion

        #region Constructors
        /// <summary>
        /// Instantiates a new Polygon
        /// </summary>
        public MOPolygon()
        {
        }
        #endregion

        /// <summary>
                /// Creates a mapobjectview for this map object.
                /// </summary>
                public override IMapObjectView CreateView()
        {
            // Each call builds a new view bound to this polygon.
            return new PolygonShapeItem(this);
        }

        /// <summary>
        /// Gets the entity type based on the linked item.
        /// Returns EntityType.Null if the linked entity is not found in the entity manager.
        /// </summary>
        /// <returns>The entity type of the linked entity (or EntityType.Null if it couldn't be determined).</returns>
        public EntityType GetEntityType()
        {
            // Without a proxy or a linked id the type is always EntityType.Null, which also
            // decides LayerId.
            if (m_proxy != null && EntityId != System.Guid.Empty)
            {
                var linkedEntity = m_proxy.EntityManager.GetEntity<IBOEntity>(EntityId);

                if (linkedEntity != null)
                {
                    // The layer therefore follows the linked entity's type and can change as that
                    // entity resolves.
                    return linkedEntity.Type;
                }
            }

            return EntityType.Null;
        }

        #region Serialization

        /// <summary>
        /// This class represents a polygon's serialized data.
        /// </summary>
        [XmlRoot("Polygon")]
        public class PolygonSerializedData : ShapeSerializedData
        {
            /// <summary>
            /// Defines if this polygon is a polyline
            /// </summary>
            [XmlElement("IsPolyline")]
            public bool IsPolyline { get; set; }

            /// <summary>
            /// Creates a new instance of PolygonSerializedData.
            /// </summary>
            public PolygonSerializedData()
            {
            }

            /// <summary>
            /// Creates a new instance of PolygonSerializedData.
            /// </summary>
            public PolygonSerializedData(MOPolygon polygon)
                : base(polygon)
            {
                // The only field added on top of the shape data.
                IsPolyline = polygon.IsPolyline;
            }
        }

        /// <summary>
        /// Fills the map object with data
        /// </summary>
        /// <param name="proxy">The datastore proxy</param>
        /// <param name="mapId">The map id of the item</param>
        /// <param name="data">The serialized data that represents the map object</param>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, System.Guid mapId, SerializedData data)
        {
            base.FillWithSerializedData(proxy, mapId, data);

            var d = data as PolygonSerializedData;
            if (d != null)
            {
                // Older data without this element loads as false.
                IsPolyline = d.IsPolyline;
            }
        }
        #endregion
    }
}
