// Stand-in for the host's Lantedor.Mapping.Interface.Utils.EsriLayerMapTreeItem; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface.Utils
{
    /// <summary>
    /// An Esri layer entry of the layer tree.
    /// </summary>
    public class EsriLayerMapTreeItem : MapTreeItem
    {
        public EsriLayerMapTreeItem(Guid configurationId, IMapTreeItem parent, IMapTreeView mapTreeView)
            : base(configurationId, parent)
        {
        }
    }
}
