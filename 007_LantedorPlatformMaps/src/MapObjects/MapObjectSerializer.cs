using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Base serialization for each map object.
   /// </summary>
   [XmlRoot("MapObject")]
   [XmlInclude(typeof(ImageSerializer))]
   public class MapObjectSerializer
   {
      private string m_data;

      /// <summary>
      /// Gets or sets the type of the object (as guid).
      /// </summary>
      [XmlElement("Type")]
      public Guid Type { get; set; }

      /// <summary>
      /// Gets or sets the position of the item.
      /// </summary>
      [XmlElement("Position")]
      public Point Position { get; set; }

      /// <summary>
      /// Gets or sets the relative width.
      /// </summary>
      [XmlElement("Width")]
      public double Width { get; set; }

      /// <summary>
      /// Gets or sets the relative height.
      /// </summary>
      [XmlElement("Height")]
      public double Height { get; set; }

      /// <summary>
      /// Gets or sets the points.
      /// </summary>
      [XmlElement("Points")]
      public List<Point> Points { get; set; }

      /// <summary>
      /// Gets or sets the data.
      /// </summary>
      [XmlElement("Data")]
      public XmlCDataSection Data
      {
         // Each read wraps the current text in a new CDATA section, so the markup in Data is
         // stored as text and is not parsed as XML elements.
         get => new XmlDocument().CreateCDataSection(m_data);
         // The incoming section must be non-null, because its Value is read directly.
         set => m_data = value.Value;
      }

      /// <summary>
      /// Gets or sets the xml data.
      /// </summary>
      [XmlIgnore]
      public string XmlData
      {
         get => m_data;
         set => m_data = value;
      }

      /// <summary>
      /// Gets or sets the entity identifier.
      /// </summary>
      /// <value>
      /// The entity identifier.
      /// </value>
      [XmlElement("EntityId")]
      public Guid EntityId { get; set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="MapObjectSerializer"/> class for Xml deserialization purpose only.
      /// </summary>
      public MapObjectSerializer()
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="MapObjectSerializer"/> class for serialization purpose only.
      /// </summary>
      public MapObjectSerializer(MapObject mapObject, Guid type, Guid entityId, double width, double height, Point position, List<Point> points)
      {
         // Data is copied once at construction, so later changes to the map object are not
         // reflected here.
         XmlData = mapObject.Data;
         Type = type;
         EntityId = entityId;
         Width = width;
         Height = height;
         Position = position;
         Points = points;
      }
   }

   /// <summary>
   /// This class is the root node in the Xml file.
   /// </summary>
   [XmlRoot("MapObjects")]
   public class MapObjectsSerializer
   {
      /// <summary>
      /// Gets or sets a value indicating whether this instance is geo referenced.
      /// </summary>
      [XmlElement("IsGeoreferenced")]
      public bool IsGeoreferenced { get; set; }

      /// <summary>
      /// Gets or sets the map items.
      /// </summary>
      [XmlElement("MapObject")]
      public List<MapObjectSerializer> MapObjects { get; set; }

      /// <summary>
      /// Peforms a serialization of this instance.
      /// </summary>
      public string Serialize()
      {
         try
         {
            // CheckCharacters is off, so characters that are not valid in XML are written out
            // instead of throwing.
            var xmlSettings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true, CheckCharacters = false };
            // UTF8Encoding(false) asks for no byte order mark. The output goes to a StringWriter,
            // which is a string, not bytes.
            xmlSettings.Encoding = new System.Text.UTF8Encoding(false);
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var serializer = new XmlSerializer(typeof(MapObjectsSerializer));
            using (var str = new StringWriter())
            {
               using (var writer = XmlWriter.Create(str, xmlSettings))
               {
                  serializer.Serialize(writer, this, namespaces);
                  // The string is read before the inner writer is disposed, so its content depends
                  // on what the writer has already flushed.
                  return str.ToString();
               }
            }
         }
         catch (Exception)
         {
         }

         // An empty string is returned when serialization fails.
         return string.Empty;
      }

      /// <summary>
      /// Performs the deserialization of a Xml string
      /// </summary>
      /// <param name="xml">The xml string.</param>
      /// <returns>A new instance of this class containing the deserialized data.</returns>
      public static MapObjectsSerializer Deserialize(string xml)
      {
         MapObjectsSerializer returnObject = null;

         if (!string.IsNullOrEmpty(xml))
         {
            try
            {
               var serializer = new XmlSerializer(typeof(MapObjectsSerializer));
               using (var reader = new StringReader(xml))
               {
                  // The result is null when the input is null or empty, when it cannot be parsed,
                  // or when the root is not MapObjects. Callers must check for null.
                  returnObject = serializer.Deserialize(reader) as MapObjectsSerializer;
               }
            }
            catch (Exception)
            {
            }
         }

         return returnObject;
      }
   }
}
