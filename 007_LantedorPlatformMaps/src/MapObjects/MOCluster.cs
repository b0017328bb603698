using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Map Object Cluster. Cluster is a map item group
   /// </summary>
   public class MOCluster : MapObject
   {
      /// <summary>
      /// Gets a value that indicates if the cluster is visible on the map.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance, container is intersect; otherwise, <c>false</c>.
      /// </value>
      public bool IsIntersect { get; set; }

      #region Overrides

      /// <summary>
      /// Gets the layer the map object is part of.
      /// </summary>
      /// <value>
      /// The layer.
      /// </value>
      public override Guid LayerId => new Guid("{6ED1310F-A602-4C29-92DB-34FA69FAB725}");

      /// <summary>
      /// Gets or sets a value indicating whether this instance is serializable.
      /// </summary>
      public override bool IsSerializable => false;

      /// <summary>
      /// Gets the map object type.  This is a guid and not an EntityType as the map object hierarchy can
      /// include entities that are not known by Synergis.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public override Guid Type => EntityTypeId.Cluster;

      /// <summary>
      /// Cluster Diameter In pixel
      /// </summary>
      public int Diameter { get; private set; }

      /// <summary>
      /// Gets or sets the list of items encapsulated by the Cluster
      /// </summary>
      public List<IMapObject> Items { get; set; }

      /// <summary>
      /// Bounding latlong found using mapObject in the Cluster.
      /// </summary>
      public LatLngRectangle ItemsBounding { get; set; }

      /// <summary>Initializes a new instance of the <see cref="MOCluster" /> class.</summary>
      public MOCluster()
      {
         // A new cluster starts with an empty item list and a diameter of 40 pixels. Diameter can
         // be changed only from inside this class.
         Items = new List<IMapObject>();
         Diameter = 40;
      }

      /// <summary>Creates a view for this object.</summary>
      /// <returns>The view</returns>
      public override IMapObjectView CreateView()
      {
         // The cluster is not saved, because IsSerializable is false. It exists only while the map
         // runs.
         return new Cluster(this);
      }
      #endregion
   }
}
