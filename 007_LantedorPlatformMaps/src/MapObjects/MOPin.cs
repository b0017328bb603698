using System;
using Lantedor.Geometry;
using Lantedor.Platform.Maps.Common;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Pin map object.
    /// </summary>
    public class MOPin : MapObject
    {
        /// <summary>
        /// Fixed identity returned by Type for every pin.
        /// </summary>
        internal static readonly Guid TypeId = new Guid("{80861274-4882-465F-8FD0-03B0BD20137F}");

        /// <summary>
        /// Pin text.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Pin tooltip text.
        /// </summary>
        public string ToolTipText { get; }

        /// <summary>
        /// Item type.
        /// </summary>
        public override Guid Type => TypeId;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="location">Pin location.</param>
        /// <param name="text">Pin text.</param>
        /// <param name="toolTipText">Pin tooltip text.</param>
        public MOPin(Coordinate location, string text, string toolTipText)
        {
            Latitude = location.Latitude;
            Longitude = location.Longitude;
            Text = text;
            ToolTipText = toolTipText;
        }


        /// <summary>
        /// Create the view for this map item.
        /// </summary>
        /// <returns></returns>
        public override Lantedor.Platform.Interfaces.Maps.IMapObjectView CreateView()
        {
            return new Lantedor.Platform.Maps.Items.Pin(this);
        }
    }
}
