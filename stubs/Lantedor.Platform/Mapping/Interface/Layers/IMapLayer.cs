// Stand-in for the host's Lantedor.Mapping.Interface.Layers.IMapLayer; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A layer of a map.
    /// </summary>
    public interface IMapLayer
    {
        Guid Id { get; }

        int Priority { get; }

        Visibility Visibility { get; set; }

        Panel Panel { get; }

        void Initialize(IMapEngine mapEngine);

        void Update(IMapContext context);

        string DisplayName { get; }

        bool IsDisplayable { get; }

        bool IsPrintable { get; }

        string Title { get; }

        System.Windows.Visibility VisibilityMode { get; }
    }
}
