using System.Windows;
using System.Xml.Serialization;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// This class represents a line.
    /// </summary>
    [MapObject("DC2D9DD8-4C27-4E9B-B62F-63D04CFC1019", typeof(LineSerializedData))]
    public class MOLine : MOShape
    {
        #region Properties
        /// <summary>
        /// The type of the object.
        /// </summary>
        public override System.Guid Type => EntityTypeId.Line;

        /// <summary>
        /// The getters read Points without changing it and return 0 when the point is absent, so
        /// reading a short or null list is harmless.
        /// </summary>
        public double X1
        {
            get
            {
                if (Points != null && Points.Count >= 1)
                    return Points[0].X;
                return 0;
            }
            set
            {
            	// Setters pad Points to two entries first so index 1 exists; Points must not be
            	// null here or the count check throws.
            	EnsureLineContainsTwoPoints();
                Points[0] = new Point(value, Points[0].Y);
            }
        }

        public double Y1
        {
            get
            {
                if (Points != null && Points.Count >= 1)
                    return Points[0].Y;
                return 0;
            }
            set
            {
            	EnsureLineContainsTwoPoints();
                Points[0] = new Point(Points[0].X, value);
            }
        }

        public double X2
        {
            get
            {
                if (Points != null && Points.Count >= 2)
                    return Points[1].X;
                return 0;
            }
            set
            {
            	EnsureLineContainsTwoPoints();
                Points[1] = new Point(value, Points[1].Y);
            }
        }

        public double Y2
        {
            get
            {
                if (Points != null && Points.Count >= 2)
                    return Points[1].Y;
                return 0;
            }
            set
            {
            	EnsureLineContainsTwoPoints();
                Points[1] = new Point(Points[1].X, value);
            }
        }
        #endregion

        /// <summary>
                /// Creates a mapobjectview for this map object.
                /// </summary>
                public override IMapObjectView CreateView()
        {
            // Each call builds a new view bound to this line.
            return new LineShapeItem(this);
        }

        /// <summary>
        /// Ensures that line contains two points
        /// </summary>
        internal void EnsureLineContainsTwoPoints()
        {
            // Lists with two or more points are left as they are; any extra points are kept.
            if (Points.Count >= 2)
                return;

            // Some of our older versions of objects do not have 2 points. Fill them with 0
            for (int i = Points.Count; i < 2; i++)
            {
                // A list holding one point gets a single (0,0) appended as the second end; an
                // empty list gets two.
                Points.Add(new Point(0, 0));
            }
        }

        /// <summary>
        /// This class represents a line's serialized data.
        /// </summary>
        [XmlRoot("Line")]
        public sealed class LineSerializedData: ShapeSerializedData
        {
            /// <summary>
            /// Creates a new instance of LineSerializedData.
            /// </summary>
            public LineSerializedData()
            {
            }

            /// <summary>
            /// Creates a new instance of LineSerializedData.
            /// </summary>
            public LineSerializedData(MOLine line)
                : base(line)
            {
            }
        }
    }
}
