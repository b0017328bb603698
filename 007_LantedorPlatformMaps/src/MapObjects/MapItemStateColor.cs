using Lantedor.Platform.Interfaces.Maps;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   ///     Represents a specific colors for a specific state of a map object.
   /// </summary>
   [XmlRoot("StateColors")]
   public class MapItemStateColor : IMapObjectStateColor
   {
      /// <summary>
      /// Gets or sets the state.
      /// </summary>
      /// <value>
      /// The state.
      /// </value>
      [XmlElement("State")]
      public int State { get; set; }

      /// <summary>
      /// Gets or sets the color.
      /// </summary>
      /// <value>
      /// The color.
      /// </value>
      [XmlElement("Color")]
      public Color Color { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this <see cref="MapItemStateColor"/> is visible.
      /// </summary>
      [XmlElement("Visible")]
      public bool Visible { get; set; } = true;
   }
}
