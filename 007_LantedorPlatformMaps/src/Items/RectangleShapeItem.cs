using System;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Maps.MapObjects;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Represents a rectangular shape item.
    /// </summary>
    public class RectangleShapeItem : ShapeItem
    {
        #region Properties
        /// <inheritdoc />
        public override bool ShowNotificationOnMouseOver => true;

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        public override Guid Type => EntityTypeId.Rectangle;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShapeItem"/> class.
        /// </summary>
        public RectangleShapeItem()
            : base(null, new Rectangle())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleShapeItem"/> class.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public RectangleShapeItem(MORectangle rectangle)
            : base(rectangle, new Rectangle())
        {
        }
        #endregion

        #region Methods
        /// <inheritdoc />
        public override void SetPosition(IMapEngine mapEngine, PointCollection points)
        {
            // Without an engine, neither the base position nor Points is touched.
            if (mapEngine == null)
            {
                return;
            }

            base.SetPosition(mapEngine, points);
            // Points is refreshed from the base after positioning, so the stored rectangle points
            // follow the new position.
            Points = base.GetPoints(true);
        }

        /// <inheritdoc />
        protected override IMapObject CreateMapObject()
        {
            // Creates an empty MORectangle for the base to fill; the constructor taking an
            // MORectangle passes it to the base instead.
            return new MORectangle();
        }
        #endregion
    }
}
