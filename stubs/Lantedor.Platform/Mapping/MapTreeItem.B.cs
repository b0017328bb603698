// Stand-in for the host's Lantedor.Mapping.MapTreeItem; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Mapping
{
    public partial class MapTreeItem
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Path { get; set; }

        public MapTreeItemType Type { get; set; }

        public bool IsChecked { get; set; }

        /// <summary>The opacity in percent.</summary>
        public int Opacity { get; set; }

        public TimeSpan RefreshRate { get; set; }

        public int Priority { get; set; }

        public List<VisibleLayer> VisibleLayers { get; set; }
    }
}
