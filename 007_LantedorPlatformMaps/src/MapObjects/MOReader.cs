using System;
using System.Xml.Serialization;
using Lantedor.FeatureManagement;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
// ReSharper disable AssignNullToNotNullAttribute

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Map Object Reader
   /// </summary>
   [FeatureAvailability(new[] { "3b68e4de-4e4e-406f-9212-41f340717a6a" })]
   [AssociatedFeatureFlag(typeof(Lantedor.Platform.Common.PlatformUIFeatureFlags.MapFlags), nameof(Lantedor.Platform.Common.PlatformUIFeatureFlags.MapFlags.ReadersOnMapFlag), false)]
   [MapObject("71A9A544-8400-429B-84DA-4E7E21C6A661", EntityType.Reader, 1, typeof(ReaderSerializedData))]
   public class MOReader : MOEntity
   {
      #region Overrides

      /// <summary>
      /// Gets the layer the map object is part of.
      /// </summary>
      /// <value>
      /// The layer.
      /// </value>
      public override Guid LayerId => new Guid("{4DA65FED-9207-4093-90ED-15FA75E9B305}");

      /// <summary>
      /// Gets the map object type.  This is a guid and not an EntityType as the map object hierarchy can
      /// include entities that are not known by Synergis.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public override Guid Type => EntityTypeId.Reader;

      /// <summary>Creates a view for this object.</summary>
      /// <returns>The view</returns>
      public override IMapObjectView CreateView()
      {
         // Each call returns a new view bound to this object. The view reads position, size and
         // state from it, so the object must outlive the view.
         return new Reader(this);
      }
      #endregion
      
      /// <summary>
      /// Defines how the MapObject serialized state
      /// </summary>
      /// <seealso cref="Lantedor.Platform.Maps.MapObjects.MOEntity.EntitySerializedData" />
      [XmlRoot("Reader")]
      public sealed class ReaderSerializedData : EntitySerializedData
      {
         /// <summary>
         /// Initializes a new instance of the <see cref="ReaderSerializedData"/> class for Xml deserialization purpose.
         /// </summary>
         public ReaderSerializedData()
         {
         }

         /// <summary>
         /// Initializes a new instance of the <see cref="ReaderSerializedData"/> class for serialization purpose.
         /// </summary>
         /// <param name="accessPoint">The reader.</param>
         public ReaderSerializedData(MOReader accessPoint)
            : base(accessPoint)
         {
         }
      }
   }
}
