using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Represents a map object that is a polygon shaped entity.
   /// </summary>
   /// <seealso cref="Lantedor.Platform.Maps.MapObjects.MapObject" />
   [MapObject("5361E622-411B-4101-8A07-9AF19279EADD", EntityType.Area, typeof(AreaSerializedData))]
   public class MOArea : MOShapedEntity
   {
      #region Overrides

      /// <summary>
      /// Gets the map object type.  This is a guid and not an EntityType as the map object hierarchy can
      /// include entities that are not known by Synergis.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public override Guid Type => EntityTypeId.Area;

      /// <summary>Creates a view for this object.</summary>
      /// <returns>The view</returns>
      public override IMapObjectView CreateView()
      {
         // Each call returns a new Area view. The shape data is handled by MOShapedEntity through
         // the AreaSerializedData root.
         return new Area(this);
      }
      #endregion

      /// <summary>
      /// Defines how the MapObject serialized state
      /// </summary>
      /// <seealso cref="Lantedor.Platform.Maps.MapObjects.MOShapedEntity.ShapedEntitySerializedData" />
      [XmlRoot("Area")]
      public sealed class AreaSerializedData : ShapedEntitySerializedData
      {
         /// <summary>
         /// Initializes a new instance of the <see cref="AreaSerializedData"/> class for Xml deserialization purpose.
         /// </summary>
         public AreaSerializedData()
         {
         }

         /// <summary>
         /// Initializes a new instance of the <see cref="AreaSerializedData"/> class for serialization purpose.
         /// </summary>
         /// <param name="area">The area.</param>
         public AreaSerializedData(MOArea area)
            : base(area)
         {
         }
      }
   }
}
