using System;
using System.Windows;
using Lantedor.Mapping.Interface.Utils;

namespace Lantedor.Platform.Maps.Utils
{
    /// <summary>
    ///     Represents a line equation instance (Ax + B)
    /// </summary>
    internal sealed class LineEquation
    {
        public double A;
        public double B;
        readonly Segment m_segment;

        /// <summary>
        ///     Initializes a new instance of the <see cref="LineEquation"></see> class.
        /// </summary>
        public LineEquation(Segment segment)
        {
            m_segment = segment;
            // Runs in the constructor because the coefficients are read straight away by ==,
            // Equals and GetIntersectionPoint.
            Compute();
        }

        /// <summary>
        ///    Computes the A and B coefficients of the line equation (Ax + B)
        /// </summary>
        public void Compute()
        {
            // A vertical segment divides by zero here, so A becomes an infinity or NaN and B
            // follows it; callers check IsVertical before trusting A and B.
            A = (m_segment.PointB.Y - m_segment.PointA.Y) / (m_segment.PointB.X - m_segment.PointA.X);
            B = m_segment.PointA.Y - (A * m_segment.PointA.X);
        }
    }

    /// <summary>
    ///     Represents a line segment instance
    /// </summary>
    internal sealed class Segment
    {
        Point m_ptA;

        Point m_ptB;
        readonly  LineEquation m_lineEquation;

        /// <summary>
        ///     Gets or sets the starting point of the segment.
        /// </summary>
        public Point PointA
        {
            get
            {
                return m_ptA;
            }

            set
            {
                m_ptA = value;
                // Every point change recomputes the line so A and B never describe an older
                // position.
                m_lineEquation.Compute();
            }
        }

        /// <summary>
        ///     Gets or sets the ending point of the segment.
        /// </summary>
        public Point PointB
        {
            get
            {
                return m_ptB;
            }

            set
            {
                m_ptB = value;
                m_lineEquation.Compute();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Segment"></see> class.
        /// </summary>
        /// <param name="ptA">The starting point.</param>
        /// <param name="ptB">The ending point.</param>
        public Segment(Point ptA, Point ptB)
        {
            m_ptA = ptA;
            m_ptB = ptB;

            // Must run after both points are set, since Compute reads them through the segment's
            // properties.
            m_lineEquation = new LineEquation(this);
        }

        public static bool operator ==(Segment aSegment, Segment bSegment)
        {
            if ((object)aSegment == null)
            {
                return (object)bSegment == null;
            }

            if ((object)bSegment == null)
            {
                return false;
            }

            // Segments on the same infinite line compare equal even when they do not overlap, for
            // example (0,0)-(1,1) and (5,5)-(6,6).
            return (aSegment.m_lineEquation.A == bSegment.m_lineEquation.A) && (aSegment.m_lineEquation.B == bSegment.m_lineEquation.B);
        }

        public static bool operator !=(Segment aSegment, Segment bSegment)
        {
            return !(aSegment == bSegment);
        }

        public override int GetHashCode()
        {
            // Equal segments can get different hash codes, so hashed collections will not group
            // them together.
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Segment aSegment = this;
            Segment bSegment = obj as Segment;

            if (bSegment != null)
            {
                return (aSegment.m_lineEquation.A == bSegment.m_lineEquation.A) && (aSegment.m_lineEquation.B == bSegment.m_lineEquation.B);
            }

            return base.Equals(obj);
        }

        /// <summary>
        ///    Gets the intersection point of the current instance and the specified Segment.
        /// </summary>
        /// <param name="intersectionPoint">The intersection point.</param>
        /// <param name="bSegment">The segment to compare.</param>
        /// <returns> Returns true if the two segments intersects otherwise false</returns>
        public bool GetIntersectionPoint(Segment bSegment, out Point intersectionPoint)
        {
            intersectionPoint = default(Point);

            // Collinear segments fall out here, so overlapping pieces of one line report no
            // intersection.
            if (this == bSegment)
            {
                return false;
            }

            if (IsParallel(bSegment))
            {
                return false;
            }

            bool isVertical = IsVertical();
            if (isVertical || bSegment.IsVertical())
            {
                // The vertical segment supplies X; the other one's equation supplies Y, because
                // the vertical one has no usable slope.
                Segment aSegment = isVertical ? this : bSegment;
                Segment bSegment1 = isVertical ? bSegment : this;

                intersectionPoint.X = aSegment.PointA.X;
                intersectionPoint.Y = (bSegment1.m_lineEquation.A * aSegment.PointA.X) + bSegment1.m_lineEquation.B;
            }
            else
            {
                bool isHorizontal = IsHorizontal();
                if (isHorizontal || bSegment.IsHorizontal())
                {
                    Segment aSegment = isHorizontal ? this : bSegment;
                    Segment bSegment1 = isHorizontal ? bSegment : this;

                    // Setting both equations equal, Ax + B = A'x + B', gives x = (B - B') / (A' -
                    // A); Y is taken exactly from the horizontal segment.
                    intersectionPoint.X = (aSegment.m_lineEquation.B - bSegment1.m_lineEquation.B) / (bSegment1.m_lineEquation.A - aSegment.m_lineEquation.A);
                    intersectionPoint.Y = aSegment.PointA.Y;
                }
                else
                {
                    intersectionPoint.X = (bSegment.m_lineEquation.B - m_lineEquation.B) / (m_lineEquation.A - bSegment.m_lineEquation.A);
                    intersectionPoint.Y = (m_lineEquation.A * intersectionPoint.X) + m_lineEquation.B;
                }
            }

            // Check if the intersection point is within both segments.
            bool isPointOnThisSegment = PointIsOnSegment(intersectionPoint);
            // The lines always meet here, so this bounding-box test is what limits the result to
            // the two finite segments.
            bool isPointOnBSegment = bSegment.PointIsOnSegment(intersectionPoint);
            if (!isPointOnThisSegment || !isPointOnBSegment)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Gets the length of the segment.
        /// </summary>
        /// <returns>The length of the segment</returns>
        public double GetLength()
        {
            return Math.Sqrt(Math.Pow(m_ptA.X - m_ptB.X, 2) + Math.Pow(m_ptA.Y - m_ptB.Y, 2));
        }

        /// <summary>
        ///     Gets the length of the segment in meters using Haversine algorithm.
        /// </summary>
        /// <returns>The length in meters</returns>
        public double GetLengthInMeters()
        {
            // with lat/long ==> we must use Y = lat and X = long
            return GeoTools.GetDistanceInMeters(m_ptA.Y, m_ptA.X, m_ptB.Y, m_ptB.X);
        }

        /// <summary>
        ///     Gets the rotation from the vertical axis in degrees.
        /// </summary>
        /// <returns>The rotation in degrees</returns>
        public double GetRotationFromVerticalAxis()
        {
            // Move to extremity to origin.
            Point pr = new Point { X = m_ptB.X - m_ptA.X, Y = m_ptB.Y - m_ptA.Y };
            // Atan2(x, y) rather than (y, x) measures from the vertical axis: a segment going +Y
            // gives 0, one going +X gives 90.
            return (Math.Atan2(pr.X, pr.Y) * 180.0) / Math.PI;
        }

        /// <summary>
        ///     Determines whether the current segment intersects another segment.
        /// </summary>
        /// <param name="bSegment">The b segment.</param>
        /// <returns>
        ///     <c>true</c> if the current segment intersects another segment; otherwise, <c>false</c>.
        /// </returns>
        public bool Intersects(Segment bSegment)
        {
            Point intersectionPoint;
            return GetIntersectionPoint(bSegment, out intersectionPoint);
        }

        /// <summary>
        ///     Determines whether the segment is parallel to another segment.
        /// </summary>
        /// <param name="bSegment">The other segment.</param>
        /// <returns>
        ///     <c>True</c> if both segments are parallel otherwise <c>false</c>
        /// </returns>
        public bool IsParallel(Segment bSegment)
        {
            // True only for distinct parallel lines; the same line gives false here and is caught
            // by the equality test earlier.
            return Math.Abs(m_lineEquation.A - bSegment.m_lineEquation.A) < double.Epsilon && Math.Abs(m_lineEquation.B - bSegment.m_lineEquation.B) > double.Epsilon;
        }

        /// <summary>
        ///     Determines whether the segment is horizontal.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if the instance is horizontal; otherwise, <c>false</c>.
        /// </returns>
        public bool IsHorizontal()
        {
            return Math.Abs(m_ptA.Y - m_ptB.Y) < double.Epsilon;
        }

        /// <summary>
        ///     Determines whether the segment is vertical.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if the instance is vertical; otherwise, <c>false</c>.
        /// </returns>
        public bool IsVertical()
        {
            return Math.Abs(m_ptA.X - m_ptB.X) < double.Epsilon;
        }

        /// <summary>
        ///     Determines whether the specified point is on the segment.
        /// </summary>
        /// <param name="point">The point to check.</param>
        /// <returns>
        ///     <c>true</c> if the specified point is on the segment; otherwise, <c>false</c>.
        /// </returns>
        public bool PointIsOnSegment(Point point)
        {
            // Only a bounding-box test, so it is meant for points already known to lie on the
            // segment's line.
            return (point.X >= Math.Min(m_ptA.X, m_ptB.X)) && (point.X <= Math.Max(m_ptA.X, m_ptB.X)) && (point.Y >= Math.Min(m_ptA.Y, m_ptB.Y)) && (point.Y <= Math.Max(m_ptA.Y, m_ptB.Y));
        }

        /// <summary>
        ///     Rotates the current segment from its initial point.
        /// </summary>
        /// <param name="angleInDegrees">The angle in degrees.</param>
        public void Rotate(double angleInDegrees)
        {
            Point rotatedSegment = new Point();
            double angleInRadian = GeoTools.ToRadian(angleInDegrees);
            Point segment = new Point(m_ptB.X - m_ptA.X, m_ptB.Y - m_ptA.Y);
            // Rotates the vector from PointA; for 90 degrees, (1,0) becomes (0,-1), clockwise when
            // Y points up.
            rotatedSegment.X = (Math.Cos(angleInRadian) * segment.X) + (Math.Sin(angleInRadian) * segment.Y);
            rotatedSegment.Y = (-Math.Sin(angleInRadian) * segment.X) + (Math.Cos(angleInRadian) * segment.Y);
            // Assigning through the property, not the field, keeps the line equation current.
            PointB = new Point(rotatedSegment.X + m_ptA.X, rotatedSegment.Y + m_ptA.Y);
        }

        public override string ToString()
        {
            return "{" + m_ptA + "," + m_ptB + "}";
        }
    }
}
