// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.MappingEngine.IMappingEngine; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Synergis.Common.Interfaces.MappingEngine
{
    /// <summary>
    /// The mapping engine shared by the pages of the workspace.
    /// </summary>
    public interface IMappingEngine : ISharedComponent
    {
        bool IsCreated { get; }

        bool IsMapLoaded { get; }

        IMapHost MapHost { get; }

        /// <summary>The highest priority wins when a monitor shares several engines.</summary>
        int Priority { get; }

        event EventHandler MapLoaded;

        void ShowRegions();

        void HideRegions();
    }
}
