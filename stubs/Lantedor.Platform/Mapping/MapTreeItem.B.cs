// Stand-in for the host's Lantedor.Mapping.MapTreeItem; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Mapping
{
    public partial class MapTreeItem
    {

    }
}
