// Stand-in for the host's Lantedor.Mapping.Controls.MapVisualsLayer; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Mapping.Controls
{
    public partial class MapVisualsLayer : IMapLayer
    {
        public Guid Id { get; set; }

        public int Priority { get; set; }

        public Visibility Visibility { get; set; }

        public Panel Panel { get; set; }

        /// <summary>
        /// Whether the user chose to show the layer.
        /// </summary>
        public bool IsDisplayed { get; set; }

        public void Initialize(IMapEngine mapEngine)
        {
        }

        public void Update(IMapContext context)
        {
        }
    }
}
