using System;
using System.Xml.Serialization;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// This class represents a map.
    /// </summary>
    [MapObject("B23BD887-1EFF-41AA-8152-9EF204A365C5", EntityType.NestedMap, typeof(MapSerializedData))]
    public class MOMap : MOEntity
    {
        #region Properties

        /// <summary>
        /// Gets the layer id of the MapObject
        /// </summary>
        public override Guid LayerId => new Guid("{6795529A-7F89-49CB-8C0D-99E7B1B1A8A6}");

        /// <summary>
        /// The type of the object.
        /// </summary>
        public override Guid Type => EntityTypeId.Map;

        /// <summary>
        /// Gets a value that indicates if this map object is clusterable.
        /// </summary>
        public override bool IsClusterable => false;
        #endregion

        /// <summary>
                /// Creates a mapobjectview for this map object.
                /// </summary>
                public override IMapObjectView CreateView()
        {
            // A map entry is shown as a nested map view that is never clustered.
            return new Map(this);
        }

        #region Serialization

        /// <summary>
        /// This class represents a map's serialized data.
        /// </summary>
        [XmlRoot("Map")]
        public sealed class MapSerializedData : EntitySerializedData
        {

            /// <summary>
            /// Creates a new instance of MapSerializedData.
            /// </summary>
            public MapSerializedData()
            {
            }

            /// <summary>
            /// Creates new instance of MapSerializedData.
            /// </summary>
            public MapSerializedData(MOMap map)
                : base(map)
            {
            }
        }
        #endregion
    }
}
