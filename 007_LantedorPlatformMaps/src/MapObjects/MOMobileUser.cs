using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using System;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Map Object Mobile User
   /// </summary>
   [FeatureAvailability(new[] { "{70D1C2F8-A54E-4F9D-98BC-5CC7FA95B654}", "F2F08CAC-A74A-4BBD-8BEC-8804CE99039E" })]
   [MapObject("C3331B66-011A-4AEE-A13D-121D8602DA60", EntityType.User,  typeof(EntitySerializedData))]
   public class MOMobileUser : MOEntity
   {
      /// <summary>
      /// Gets the id of the application that issued the status.
      /// </summary>
      /// <value>
      /// The id of the application
      /// </value>
      public Guid ApplicationId { get; set; }

      /// <summary>
      /// Gets the moment of the last update.
      /// </summary>
      /// <value>
      /// The last update.
      /// </value>
      public DateTime LastUpdate { get; set; }

      #region Overrides

      /// <summary>
      /// Gets the layer the map object is part of.
      /// </summary>
      /// <value>
      /// The layer.
      /// </value>
      public override Guid LayerId => new Guid("{0CFD4CFF-06BA-4636-AD80-C90AA2E422C1}");

      /// <summary>
      /// Gets the map object type.  This is a guid and not an EntityType as the map object hierarchy can
      /// include entities that are not known by Synergis.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public override Guid Type => EntityTypeId.MobileUser;

      /// <summary>Creates a view for this object.</summary>
      /// <returns>The view</returns>
      public override IMapObjectView CreateView()
      {
         // Each call returns a new view. ApplicationId and LastUpdate are not serialized, because
         // the attribute uses the plain EntitySerializedData, so they are lost on a save and
         // reload.
         return new MobileUser(this);
      }
      #endregion
   }
}
