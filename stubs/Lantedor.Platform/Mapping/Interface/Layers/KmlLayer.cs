// Stand-in for the host's Lantedor.Mapping.Interface.Layers.KmlLayer; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Mapping.Controls;

namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A layer made from a KML file.
    /// </summary>
    public class KmlLayer : MapVisualsLayer
    {
        public HitTestFilterBehavior HitTestFilter(DependencyObject potentialHitTestTarget) => HitTestFilterBehavior.Continue;

        /// <summary>
        /// Acts on the KML element under the mouse.
        /// </summary>
        public void PerformHitTest()
        {
        }
    }
}
