// Stand-in for the host's Lantedor.Mapping.Interface.Utils.EsriLayerMapTreeItem; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface.Utils
{
    /// <summary>
    /// A layer-tree entry of an Esri layer of a map configuration.
    /// </summary>
    public partial class EsriLayerMapTreeItem : MapTreeItem
    {
        public EsriLayerMapTreeItem(Guid configurationId, IMapTreeItem parent, IMapTreeView mapTreeView)
            : base(configurationId, parent)
        {
        }
    }
}
