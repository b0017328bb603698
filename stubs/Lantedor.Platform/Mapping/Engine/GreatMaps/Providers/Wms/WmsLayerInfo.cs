// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsLayerInfo; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    /// <summary>
    /// A layer a WMS server offers.
    /// </summary>
    public class WmsLayerInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsVisible { get; set; }

        public IList<WmsLayerInfo> ChildrenLayers { get; set; }
    }
}
