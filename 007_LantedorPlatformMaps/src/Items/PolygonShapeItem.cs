/*
 * Keeps a multi-vertex map shape in step between its stored geographic vertices and the pixel
 * points drawn on screen. Points holds coordinates with X as longitude and Y as latitude;
 * Reposition projects them to pixels for the drawn shape, and SetPosition converts pixels back
 * into Points. While the map engine reports zooming, SetPosition only updates or appends the last
 * vertex, tracked by a flag that the engine's Zooming and EndZoom events set and clear. Initialize
 * hooks those events and Dispose unhooks them. GetBounds measures the drawn pixel points, not the
 * stored coordinates.
 */
namespace Lantedor.Platform.Maps.Items
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Linq;
   using System.Windows;
   using System.Windows.Media;
   using System.Windows.Shapes;
   using Lantedor.Epsilon.Common.Interfaces.Workspace;
   using Lantedor.Geometry;
   using Lantedor.Mapping.Interface;
   using Lantedor.Platform.Interfaces.Maps;
   using Lantedor.Platform.Maps.Common;
   using Lantedor.Platform.Maps.MapObjects;

   /// <summary>
   /// Represents a polygon shape item.
   /// </summary>
   public class PolygonShapeItem : ShapeItem
   {
      #region Fields
      /// <summary>
      /// True between the engine's Zooming and EndZoom events; switches SetPosition from rebuilding
      /// every vertex to touching only the last one.
      /// </summary>
      private bool m_isZooming;
      #endregion

      #region Properties
      /// <inheritdoc />
      public override bool ShowNotificationOnMouseOver => true;

      /// <summary>
      /// Gets or sets whether this polygon is currently being edited.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool IsEditing { get; set; }

      /// <summary>
      /// Gets the type of the shape.
      /// </summary>
      public override Guid Type => EntityTypeId.Polygon;

      /// <inheritdoc />
      public override bool UseDefaultBounds => false;
      #endregion

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="PolygonShapeItem"/> class.
      /// </summary>
      public PolygonShapeItem()
          : base(null, new Polyline())
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="PolygonShapeItem"/> class.
      /// </summary>
      /// <param name="polygon">The polygon.</param>
      public PolygonShapeItem(MOPolygon polygon)
          : base(polygon, new Polyline())
      {
      }

      #endregion

      #region Methods

      /// <inheritdoc />
      protected override void Dispose(bool disposing)
      {
          // Unhooks the zoom handlers first, so the engine's events stop referring to this item
          // before base disposal.
          UnsubscribeMapEngine();
          base.Dispose(disposing);
      }

      /// <inheritdoc />
      public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
      {
          base.Initialize(workspace, mapInstance);
          // Runs after base initialization; if MapEngine is still null, no zoom handlers are
          // attached and m_isZooming stays false.
          SubscribeMapEngine();
      }

      /// <inheritdoc />
      public override void Reposition(IMapEngine mapEngine)
      {
         if (mapEngine == null)
         {
            return;
         }

         var allPoints = GetPoints();
         if (allPoints == null || allPoints.Count == 0)
         {
            return;
         }

         var actualPoints = new List<Point>();
         foreach (var point in allPoints)
         {
            // Stored points keep latitude in Y and longitude in X, the order SetPosition writes
            // them, so they are swapped into the Coordinate here.
            var pixel = mapEngine.CoordinateToPixel(new Coordinate(point.Y, point.X));
            // Coordinates with no pixel position are dropped, so the drawn shape can end up with
            // fewer vertices than Points.
            if (pixel != null)
            {
               actualPoints.Add(pixel.Value);
            }
         }

         if (Shape is Polygon polygon)
         {
            polygon.Points = new PointCollection(actualPoints);
         }
         else if (Shape is Polyline polyLine)
         {
            polyLine.Points = new PointCollection(actualPoints);
         }
      }

      /// <inheritdoc />
      public override void SetPosition(IMapEngine mapEngine)
      {
         if (mapEngine == null)
         {
            return;
         }

         var locations = Shape switch
         {
            Polyline polyLine => polyLine.Points,
            Polygon polyGon => polyGon.Points,
            _ => new PointCollection()
         };

         if (locations == null || !locations.Any())
         {
            return;
         }

         SetPosition(mapEngine, locations);
      }

      /// <inheritdoc />
      public override void SetPosition(IMapEngine mapEngine, PointCollection points)
      {
         if (mapEngine == null)
         {
            return;
         }

         base.SetPosition(mapEngine, points);
         if (m_isZooming)
         {
            // During a zoom, equal counts mean the last vertex moved: with 3 stored and 3 pixel
            // points, only index 2 is replaced. With 3 stored and 4 pixel points, the fourth is
            // converted and appended.
            if (points.Count == Points.Count)
            {
               var newPoint = mapEngine.PixelToCoordinate(points.LastOrDefault());
               Points[Points.Count - 1] = new Point(newPoint.Longitude, newPoint.Latitude);
            }
            else
            {
               var newPoint = mapEngine.PixelToCoordinate(points.LastOrDefault());
               Points.Add(new Point(newPoint.Longitude, newPoint.Latitude));
            }
         }
         else
         {
            // Outside a zoom, the stored list is rebuilt from every pixel point, in the same
            // order.
            Points.Clear();
            foreach (var point in points)
            {
               var newPoint = mapEngine.PixelToCoordinate(point);
               Points.Add(new Point(newPoint.Longitude, newPoint.Latitude));
            }
         }
      }

      /// <inheritdoc/>
      public override Rect GetBounds()
      {
         // Stays Rect.Empty when there is no shape or it has no points.
         var result = Rect.Empty;
         if (Shape != null)
         {
            var actualPoints = Shape switch
            {
               Polyline polyLine => polyLine.Points,
               Polygon polyGon => polyGon.Points,
               _ => new PointCollection(),
            };

            if (actualPoints != null && actualPoints.Any())
            {
               // Bounds are in pixels, from the drawn points: (10,20) and (30,5) give x 10, y 5,
               // width 20, height 15.
               var x = actualPoints.Min(p => p.X);
               var y = actualPoints.Min(p => p.Y);
               var width = actualPoints.Max(p => p.X) - x;
               var height = actualPoints.Max(p => p.Y) - y;
               result = new Rect(x, y, width, height);
            }
         }

         return result;
      }

      /// <inheritdoc/>
      public override List<Point> GetPoints(bool recalculate)
      {
         // Ignores recalculate and returns the stored list itself, so callers that change it
         // change Points.
         return Points;
      }

      /// <inheritdoc/>
      protected override IMapObject CreateMapObject()
      {
         return new MOPolygon();
      }

      public void AddPoint(Point newPoint)
      {
         // Adds only to the drawn polyline, skipping a point already present by exact equality;
         // Points is left unchanged.
         if (Shape is Polyline shape && !shape.Points.Contains(newPoint))
         {
            shape.Points.Add(newPoint);
         }
      }

      /// <inheritdoc />
      protected override Size ArrangeOverride(Size arrangeBounds)
      {
         base.ArrangeOverride(arrangeBounds);
         // Claims the whole arrange size whatever base returns.
         return arrangeBounds;
      }

      /// <inheritdoc />
      protected override void FillMapObject(IMapObject obj, List<Point> points)
      {
         base.FillMapObject(obj, points);

         if (obj is MOPolygon polygon)
         {
            // Carries the IsPolyline flag onto the map object after the base fill.
            polygon.IsPolyline = IsPolyline;
         }
      }

      /// <inheritdoc />
      protected override Size MeasureOverride(Size constraint)
      {
         var size = base.MeasureOverride(constraint);
         // When the visual parent is a UIElement, the item asks for the parent's full rendered
         // size instead of the base measurement.
         if (VisualParent is UIElement uiElement)
         {
            return uiElement.RenderSize;
         }

         return size;
      }

      private void SubscribeMapEngine()
      {
         if (MapEngine != null)
         {
            // Both handlers are attached together so the zoom flag is always both set and cleared.
            MapEngine.EndZoom += this.OnMapEngineZoomEnded;
            MapEngine.Zooming += this.OnMapEngineZooming;
         }
      }

      private void UnsubscribeMapEngine()
      {
         if (MapEngine != null)
         {
            MapEngine.EndZoom -= this.OnMapEngineZoomEnded;
            MapEngine.Zooming -= this.OnMapEngineZooming;
         }
      }

      private void OnMapEngineZooming(object sender, EventArgs e)
      {
         m_isZooming = true;
      }

      private void OnMapEngineZoomEnded(object sender, EventArgs e)
      {
         m_isZooming = false;
      }
      #endregion
   }
}
