// Stand-in for the host's Lantedor.Mapping.SpecificMapConfiguration; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Mapping
{
    /// <summary>
    /// The configuration of a specific (custom server) map.
    /// </summary>
    public class SpecificMapConfiguration : ISpecificMapConfiguration
    {
        public Guid Id { get; set; }

        public List<CustomMapLayer> Layers { get; set; }
    }
}
