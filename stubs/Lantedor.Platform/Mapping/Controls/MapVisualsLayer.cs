// Stand-in for the host's Lantedor.Mapping.Controls.MapVisualsLayer; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Mapping.Controls
{
    /// <summary>
    /// A layer of visuals drawn over the map.
    /// </summary>
    public class MapVisualsLayer : FrameworkElement, IMapLayer
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public string DisplayName => Title;

        public bool IsPrintable { get; set; } = true;

        public System.Windows.Visibility VisibilityMode { get; set; }

        public ImageSource Icon { get; set; }

        public int Priority { get; set; }

        public Panel Panel { get; set; }

        public bool IsDisplayable { get; set; } = true;

        public bool IsAlwaysDisplayed { get; set; }

        public bool IsDisplayed
        {
            get => Visibility == Visibility.Visible;
            set => Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        public IList<IMapLayer> Children { get; } = new List<IMapLayer>();

        public void Initialize(IMapEngine mapEngine)
        {
        }

        public void Update(IMapContext context)
        {
        }
    }
}
