using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Serialization for image map object.
   /// </summary>
   public class ImageSerializer : MapObjectSerializer
   {
      /// <summary>
      /// Gets or sets the image identifier.
      /// </summary>
      /// <value>
      /// The image identifier.
      /// </value>
      [XmlElement("ImageId")]
      public Guid ImageId { get; set; }

      /// <summary>
      /// Gets or sets the map identifier.
      /// </summary>
      /// <value>
      /// The map identifier of the image. This allow the retrival of the image in the resource cache.
      /// </value>
      [XmlElement("MapId")]
      public Guid MapId { get; set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="ImageSerializer"/> class for Xml deserialization purpose only.
      /// </summary>
      public ImageSerializer()
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ImageSerializer"/> class for serialization purpose only.
      /// </summary>
      public ImageSerializer(MapObject mapObject, Guid type, Guid entityId, double width, double height, Point position, List<Point> points, Guid imageId, Guid mapId)
         : base(mapObject, type, entityId, width, height, position, points)
      {
         // These two ids are written only for the ImageSerializer subtype. MapObjectSerializer
         // registers this type through XmlInclude, so it can appear inside a MapObjects list.
         ImageId = imageId;
         MapId = mapId;
      }
   }
}
