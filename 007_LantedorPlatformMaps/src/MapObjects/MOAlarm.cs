using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Map Object Alarm
   /// </summary>
   [FeatureAvailability(new[] { "FA3AC66D-8B8D-426E-8C3E-3B7E46576E48" })]
   [MapObject("29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6", EntityType.Alarm, typeof(AlarmSerializedData))]
   public class MOAlarm : MOEntity
   {
      #region Overrides

      /// <summary>
      /// Gets the layer the map object is part of.
      /// </summary>
      /// <value>
      /// The layer.
      /// </value>
      public override Guid LayerId => new Guid("{A30D01AD-8606-496B-B9E9-2FF61AC4BB00}");

      /// <summary>
      /// Gets the map object type.  This is a guid and not an EntityType as the map object hierarchy can
      /// include entities that are not known by Synergis.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public override Guid Type => EntityTypeId.Alarm;

      /// <summary>Creates a view for this object.</summary>
      /// <returns>The view</returns>
      public override IMapObjectView CreateView()
      {
         // Each call returns a new Alarm view bound to this object. The alarm adds no fields of
         // its own to the saved state.
         return new Alarm(this);
      }

      #endregion

      /// <summary>
      /// Defines how the MapObject serialized state
      /// </summary>
      /// <seealso cref="Lantedor.Platform.Maps.MapObjects.MOEntity.EntitySerializedData" />
      [XmlRoot("Alarm")]
      public sealed class AlarmSerializedData : EntitySerializedData
      {
         /// <summary>
         /// Initializes a new instance of the <see cref="AlarmSerializedData"/> class for Xml deserialization purpose.
         /// </summary>
         public AlarmSerializedData()
         {
         }

         /// <summary>
         /// Initializes a new instance of the <see cref="AlarmSerializedData"/> class for serialization purpose.
         /// </summary>
         /// <param name="alarm">The alarm.</param>
         public AlarmSerializedData(MOAlarm alarm)
            : base(alarm)
         {
         }
      }
   }
}
