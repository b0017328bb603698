// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectView; the host is not shipped.
using System;
using System.Windows;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The view that shows a map object on a map.
    /// </summary>
    public interface IMapObjectView
    {
        double ActualHeight { get; }

        double ActualWidth { get; }

        Visibility Visibility { get; set; }
    }
}
