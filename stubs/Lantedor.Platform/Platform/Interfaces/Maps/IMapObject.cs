// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObject; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// An object placed on a map (an entity, a shape, a text...), which the map shows through a view.
    /// </summary>
    public interface IMapObject
    {
        Guid Guid { get; }

        Guid Type { get; }

        Guid LayerId { get; }

        double Latitude { get; set; }

        double Longitude { get; set; }

        double RelativeHeight { get; set; }

        double RelativeWidth { get; set; }

        double Rotation { get; set; }

        Point Scale { get; set; }

        int ZIndex { get; set; }

        Guid? Link { get; set; }

        Guid? File { get; set; }

        FieldsCollection Fields { get; set; }

        bool IsSerializable { get; }

    bool IsClusterable { get; }

    Guid ClusterId { get; set; }

        IMapObjectProvider Owner { get; }

        void Initialize(IWorkspace workspace, IMapObjectProvider owner);

        IEnumerable<PrefetchQueryData> Prefetch();

        string Serialize(Guid mapId);

    string GetDebugSummary();
    }
}
