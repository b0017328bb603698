using System.Windows.Controls;
using System.Xml.Serialization;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// This class represents a Rectangle.
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE119", typeof(RectangleSerializedData))]
    public class MORectangle : MOShape
    {
        #region Properties
        /// <summary>
        /// The type of the object.
        /// </summary>
        public override System.Guid Type => EntityTypeId.Rectangle;
        #endregion

        /// <summary>
                /// Creates a mapobjectview for this map object.
                /// </summary>
                public override IMapObjectView CreateView()
        {
            // Each call builds a new view bound to this rectangle; a rectangle adds no fields to
            // the shape data.
            return new RectangleShapeItem(this);
        }

        #region Serialization

        /// <summary>
        /// This class represents a rectangle's serialized data.
        /// </summary>
        [XmlRoot("Rectangle")]
        public sealed class RectangleSerializedData : ShapeSerializedData
        {
            /// <summary>
            /// Creates a new instance of RectangleSerializedData.
            /// </summary>
            public RectangleSerializedData()
            {
            }

            /// <summary>
            /// Creates a new instance of RectangleSerializedData.
            /// </summary>
            public RectangleSerializedData(MORectangle rectangle)
                : base(rectangle)
            {
            }
        }
        #endregion
    }
}
