// Stand-in for the host's Lantedor.Mapping.Interface.IMiniMapOwner; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The map a mini map follows.
    /// </summary>
    public interface IMiniMapOwner
    {
        event EventHandler MapEngineLoaded;

        event EventHandler ViewChanged;

        event SizeChangedEventHandler SizeChanged;

        IMapEngine MapEngine { get; }

        bool IsMiniMapEnabled { get; }

        LatLngRectangle ViewArea { get; }

        Coordinate CenterPoint { get; set; }

        void ZoomIn();

        void ZoomOut();
    }
}
