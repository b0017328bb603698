// Stand-in for the host's Lantedor.Mapping.Interface.Layers.CustomMapLayer; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Mapping.Interface.Layers
{
    public partial class CustomMapLayer
    {

        public string ParentLayerId { get; set; }
    }
}
