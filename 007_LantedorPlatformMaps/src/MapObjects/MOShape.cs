using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Drawing;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// This class represents a shape.
    /// </summary>
    public abstract class MOShape : MOLink
    {
        #region Properties
        public bool BlockFieldOfView { get; set; }

        public Color BorderColor { get; set; }

        public Thickness BorderThickness { get; set; }

        /// <summary>
        /// LinkedEntityId for a map
        /// </summary>
        public Guid EntityId { get; set; }

        public double Opacity { get; set; }

        public List<Point> Points { get; set; }

        public bool BlockFieldOfViewUsingAltitude { get; set; }

        public double Altitude { get; set; }
        #endregion

        #region Constructors
        /// <remarks>
        /// Default constructor needed for serialization.
        /// </remarks>
        /// <summary>
        /// Creates a new instance of MOShape.
        /// </summary>
        protected MOShape()
        {
            // Starts fully opaque; loading replaces it with the saved value, which may be 0.
            Opacity = 1;
        }

        #endregion

        #region Serialization methods/classes

        /// <summary>
        /// This class represents a shape's serialized data.
        /// </summary>
        public abstract class ShapeSerializedData : LinkSerializedData
        {
            [XmlElement("BlockFieldOfView")]
            public bool BlockFieldOfView { get; set; }

            /// <summary>
            /// Stored as one ARGB integer because Color is converted with ToArgb/FromArgb.
            /// </summary>
            [XmlElement("BorderColor")]
            public int BorderColor { get; set; }

            [XmlElement("BorderThickness")]
            public Thickness BorderThickness { get; set; }

            [XmlElement("Entity")]
            public Guid Entity { get; set; }

            [XmlElement("Opacity")]
            public double Opacity { get; set; }

            [XmlElement("Points")]
            public List<Point> Points { get; set; }

            [XmlElement("BlockFieldOfViewUsingAltitude")]
            public bool BlockFieldOfViewUsingAltitude { get; set; }


            [XmlElement("Altitude")]
            public double Altitude { get; set; }

            /// <summary>
            /// Creates a new instance of ShapeSerializedData.
            /// </summary>
            protected ShapeSerializedData()
            {
            }

            /// <summary>
            /// Creates a new instance of ShapeSerializedData.
            /// </summary>
            protected ShapeSerializedData(MOShape shape)
                : base(shape)
            {
                Background = shape.Background.ToArgb();
                BorderColor = shape.BorderColor.ToArgb();
                BorderThickness = shape.BorderThickness;
                BlockFieldOfView = shape.BlockFieldOfView;
                // The saved entity comes from Link, not EntityId; with no Link it is Guid.Empty.
                Entity = shape.Link.GetValueOrDefault();
                Opacity = shape.Opacity;
                // The list itself is shared with the shape, not copied, so edits before writing
                // change the saved points.
                Points = shape.Points;
                // Only state colors that are MapItemStateColor are saved; others are filtered out.
                StateColors = shape.StateColors?.OfType<MapItemStateColor>().ToList();
                BlockFieldOfViewUsingAltitude = shape.BlockFieldOfViewUsingAltitude;
                Altitude = shape.Altitude;
            }
        }

        /// <summary>
        /// Fills the map object with data
        /// </summary>
        /// <param name="proxy">The datastore proxy</param>
        /// <param name="mapId">The map id of the item</param>
        /// <param name="data">The serialized data that represents the map object</param>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            base.FillWithSerializedData(proxy, mapId, data);

            var d = data as ShapeSerializedData;
            if (d != null)
            {
                Background = d.Background.FromArgb();
                BorderColor = d.BorderColor.FromArgb();
                BorderThickness = d.BorderThickness;
                BlockFieldOfView = d.BlockFieldOfView;
                Opacity = d.Opacity;
                EntityId = d.Entity;
                // Takes the saved list as is; older data may hold fewer than two points, which
                // line setters pad later.
                Points = d.Points;
                BlockFieldOfViewUsingAltitude = d.BlockFieldOfViewUsingAltitude;
                Altitude = d.Altitude;
                // State colors are only set when present; a missing element leaves null.
                StateColors = d.StateColors?.OfType<IMapObjectStateColor>().ToList();
            }
        }

        #endregion
    }
}
