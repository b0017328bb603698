// Stand-in for the host's Lantedor.Mapping.Interface.IMapEngine; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Input;
using Lantedor.Geometry;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events.DoorsArea;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The engine that draws a map (geographic or image) and converts between coordinates, logical points and pixels.
    /// </summary>
    public interface IMapEngine
    {
        event EventHandler Ready;

        event EventHandler Zooming;

        event EventHandler EndZoom;

        event EventHandler<MapMouseEventArgs> MouseUp;

        GeoReference GeoReference { get; }

        bool IsGeoLocalized { get; }

        bool IsMapLoaded { get; }

        bool IsPanning { get; }

        bool LockDisplay { get; set; }

        bool LockZoom { get; set; }

        Point? CoordinateToPixel(Coordinate coordinate);

        Coordinate PixelToCoordinate(Point pixel);

        Point LogicalToPixel(Point logical);

        Point PixelToLogical(Point pixel);

        bool IsPositionVisible(Coordinate coordinate);

        LatLngRectangle GetViewArea(bool includeHiddenArea);

        Size GetMapControlSize();

        Guid GetMappingIdentifier();

        double GetScale(double latitude);

        double GetZoomLevel();

        double GetMaxZoomLevel();

        void ForwardEvent(MouseEventArgs e);

        void RaiseEventOnMap(MouseEventArgs e);
    }
}
