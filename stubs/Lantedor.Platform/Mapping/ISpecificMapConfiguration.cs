// Stand-in for the host's Lantedor.Mapping.ISpecificMapConfiguration; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Mapping
{
    /// <summary>
    /// The configuration of a specific (custom server) map and its layers.
    /// </summary>
    public interface ISpecificMapConfiguration
    {
        Guid Id { get; }

        List<CustomMapLayer> Layers { get; }
    }
}
