// Stand-in for the host's Lantedor.Mapping.Interface.IMapObjectView; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The view of a map object as the mapping engine places it.
    /// </summary>
    public interface IMapObjectView
    {
        Guid Id { get; }

        Guid UniqueId { get; set; }

        Guid LayerId { get; }

        Coordinate Location { get; }

        Rect DesiredPosition { get; }

        bool InViewArea { get; }

        bool IsClustered { get; set; }

        bool IsSelected { get; set; }

        IMapEngine MapEngine { get; }

        void ApplyVisibility();

        void Reposition(IMapEngine mapEngine);
    }
}
